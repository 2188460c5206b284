/*
 * Checks the ballistic helpers against hand-worked figures for g = 9.81 and speed 10.
 */
using UnityEngine;
using Xunit;

public class BallisticTests
{
    [Fact]
    public void TheHelpersGiveTheFiguresWorkedByHand()
    {
        // g = 9.81, v = 10: range v²/g; a 45° shot lands at that range.
        float range = Ballistic.BallisticRange(10);
        Assert.Equal(10.1937, range, 3);
        Assert.Equal(0, Ballistic.BallisticHeightByDistance(45, 10, range), 3);
        Assert.Equal(2.5475, Ballistic.BallisticHeightByDistance(45, 10, 5), 3);
        Assert.Equal(2.1661, Ballistic.BallisticHeightByTime(45, 10, 1), 3);
        Assert.Equal(10, Ballistic.BallisticDistanceByTime(60, 10, 2), 3);

        // Aim angles: 14.6867 is half of asin(9.81·5/100) = 29.37°, the low shot to 5; 50.5934 is
        // 90° less half of asin(0.981), the high shot to 10. Distance 20 lies past the 10.19
        // range, so both give NaN.
        Assert.Equal(14.6867, Ballistic.BallisticArc2(5, 10), 3);
        Assert.Equal(50.5934, Ballistic.BallisticArc(Vector2.zero, new Vector2(10, 0), 10), 3);
        Assert.True(float.IsNaN(Ballistic.BallisticArc2(20, 10)));
        Assert.True(float.IsNaN(Ballistic.BallisticArc(Vector2.zero, new Vector2(20, 0), 10)));
    }
}
