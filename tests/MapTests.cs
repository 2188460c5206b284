/*
 * Checks the level map built by the menu scene: the ground tiles and level markers laid out for
 * the saved progress, the camera limits, dragging with inertia and spring-back, level selection by
 * tap, and the trucks that drive near markers. Load calls Game.Boot, sets progress, last level and
 * money, then loads the menu. X reads the map camera's x, and Grounds lists each Ground tile as
 * its x and its child's material names.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    static float X => Play.Find("MapCamera").transform.position.x;

    static string Grounds() => string.Join(" ", Play.Find("Map").transform.Cast<Transform>().Where(t => t.name.StartsWith("Ground"))
        .Select(t => t.position.x + ":" + string.Join(",", t.GetChild(0).GetComponent<MeshRenderer>().materials.Select(m => m.name))));

    static void Load(int progress, int lastLevel)
    {
        Game.Boot();
        GameManager.progress = progress;
        GameManager.SaveData.LastLevel = lastLevel;
        GameManager.Moneys = 550;
        Commands.Load("menu");
    }

    [Fact]
    public void MapBuildsZonesUpToTheFirstLockedOne()
    {
        // With progress 5 the map holds four tiles 280 apart; the third joins sand to reversed
        // snow, and there are 14 markers.
        Load(5, 5);
        string sand = "sand0,sand1,sand2,sand3";
        Assert.Equal($"0:{sand} 280:{sand} 560:{sand},snow3,snow2,snow0 840:snow0,snow1,snow2,snow3", Grounds());
        Assert.Equal(14, UnityEngine.Object.FindObjectsOfType<LevelDrawlerThreeD>().Length);
        Assert.Equal(1085, Play.Find("Level14").transform.position.x);
        Assert.Equal("550", Play.Text("MapMoney"));
        Assert.Equal(new Vector2(35, 980), Play.Get<SelectLevelCamera>("MapPanel").limiterPosX);
        Assert.Equal(385, Play.Find("MapTank").transform.position.x);
        Assert.Equal(0, X);
        Play.Do("click English", "wait 3");
        // Once a language is chosen the camera moves within 3 s to the map tank at x = 385.
        Assert.Equal(385, X, 0);
    }

    [Fact]
    public void AllZonesOpenEndWithAClosingGround()
    {
        Load(12, 12);
        string snow = "snow0,snow1,snow2,snow3";
        // With every level done there are seven tiles, the last at 1680, twenty markers, and the
        // right limit grows from 980 to 1820.
        Assert.EndsWith($"1400:{snow},snow3,snow2,snow0 1680:{snow}", Grounds());
        Assert.Equal(7, Grounds().Split(' ').Length);
        Assert.Equal(20, UnityEngine.Object.FindObjectsOfType<LevelDrawlerThreeD>().Length);
        Assert.Equal(new Vector2(35, 1820), Play.Get<SelectLevelCamera>("MapPanel").limiterPosX);
        Play.Do("click English", "wait 3");
        Assert.Equal(1015, Play.Find("MapTank").transform.position.x);
        Assert.Equal(1015, X, 0);
    }

    [Fact]
    public void CameraDragsWithInertiaAndSpringsBackInsideItsLimits()
    {
        Play.Start();
        // Before a language is chosen the map camera's drag component is off, so this drag leaves
        // x at 0.
        Play.Do("drag 1000 100 1300 100", "wait 1");
        Assert.Equal(0, X);
        Play.Do("click English", "wait 3", "drag 1000 100 900 100", "wait 1");
        Assert.Equal(45, X);
        // A fast swipe goes on after release, stops within a step of limitMax past the end (one swipe
        // falls short of it on the right), then springs back.
        string right = "drag 1900 100 100 100", left = "drag 100 100 1900 100";
        foreach ((string[] drag, float end, float edge) in new[] { (new[] { right }, 980f, 1007.5f), (new[] { left, left }, 35f, -25f) })
        {
            Play.Do(drag);
            // far keeps the x farthest from the release point over 8 s: the right swipe overshoots
            // to 1007.5, 27.5 past 980, two left swipes reach -25, 60 past 35, and both end at the
            // limit.
            float released = X, far = X;
            for (int i = 0; i < 80; i++)
            {
                Play.Do("wait 0.1");
                far = Math.Abs(X - released) > Math.Abs(far - released) ? X : far;
            }
            Assert.Equal(edge, far, 5.0);
            Assert.Equal(end, X, 1);
        }
    }

    [Fact]
    public void TapOnOpenLevelSelectsItAndOpensTankChoice()
    {
        Load(3, 3);
        // With progress 3, tapping the locked Level5 selects nothing and the camera rests at 245.
        Play.Do("click English", "wait 3", "tap Level5", "wait 1");
        Assert.Null(GameManager.SelectedLevel);
        Assert.False(Play.Find("SelectTank").activeSelf);
        Assert.Equal(245, X, 0);
        Play.Do("tap Level3");
        // Tapping Level3 moves the camera to 175 at once; the tank window opens a second later.
        Assert.Equal(175, X);
        Assert.Equal("Sands 3", GameManager.SelectedLevel.Name);
        Play.Do("wait 1");
        Assert.True(Play.Find("SelectTank").activeSelf);
    }

    [Fact]
    public void TrucksDriveAlongPathsFromTheirMarkerAndScrollTheirTracks()
    {
        Play.Menu();
        Transform marker = Play.Find("Level3").transform;
        MoveObject truck = marker.GetComponentInChildren<MoveObject>(), stuck = Play.Find("Level1").GetComponentInChildren<MoveObject>();
        Func<MoveObject, Vector3> end = t => t.seeker.GetCurrentPath().vectorPath.Last();
        // The Level1 truck is held still so its path end shows when a truck that can't arrive asks
        // again: unchanged at 8 s, new by 60 s.
        stuck.canMove = false;
        Vector3 first = end(truck), stuckEnd = end(stuck), tracks = Game.Truck.mainTextureOffset;
        float distance = Vector3.Distance(truck.transform.position, first);
        // Each path ends 4.427 from its marker, and the Game.Truck material's offset scrolls as
        // the trucks drive.
        Assert.Equal(4.427f, Vector3.Distance(first, marker.position), 2);
        Play.Do("wait 2");
        Assert.Equal(first, end(truck));
        Assert.True(Vector3.Distance(truck.transform.position, first) < distance - 5);
        Assert.NotEqual<Vector2>(tracks, Game.Truck.mainTextureOffset);
        // Once there it asks its marker for the next path; a truck that can't get there asks after newPathTime.
        Play.Do("wait 6");
        Assert.NotEqual<Vector3>(first, end(truck));
        Assert.Equal(4.427f, Vector3.Distance(end(truck), marker.position), 2);
        Assert.Equal(stuckEnd, end(stuck));
        Play.Do("wait 52");
        Assert.NotEqual<Vector3>(stuckEnd, end(stuck));
    }
}
