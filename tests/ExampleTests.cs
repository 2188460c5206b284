/*
 * Starts the menu, runs a short script through Play.Do and checks its console text: two label
 * values and the replies to an unknown command and a missing object.
 */
using Xunit;

public class ExampleTests
{
    [Fact]
    public void MenuStartsAndShowsItsTexts()
    {
        Play.Start();
        string output = Play.Output(() => Play.Do("wait 2", "show", "dance", "click Nothing"));
        Assert.Contains("MapMoney: " + Game.StartMoneys, output);
        Assert.Contains("EnglishLabel: English", output);
        Assert.Contains("Unknown command: dance", output);
        Assert.Contains("No active object named Nothing", output);
    }
}
