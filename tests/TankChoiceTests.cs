/*
 * Tests of the tank-choice window opened from the level map. Each test loads the menu through
 * Play, then sets GameManager.progress and the selected tank directly so it needs no saved state,
 * then replays the Choose clicks and reads the window back. Tiles packs the TankList into one
 * array of names, with a "*" on the active tile, so order, unlock state and selection are checked
 * in a single comparison. The tests share static game state and run one at a time, so each one
 * starts by loading its scene anew.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TankChoiceTests
{
    /// <summary>
    /// Opens the level map, waits out its animation, opens the first level tile and waits for the
    /// tank window to appear.
    /// </summary>
    static readonly string[] Choose = { "click Levels", "wait 3", "click Tile1", "wait 2" };

    /// <summary>
    /// Each TankPanelDrawer under TankList becomes its tank name plus "*" when its Active marker is
    /// shown, so {"Scout*", "Hunter"} means two tiles with Scout selected.
    /// </summary>
    static string[] Tiles()
    {
        return Play.Find("TankList").GetComponentsInChildren<TankPanelDrawer>().Select(d => d.TankName.text + (d.Active.activeSelf ? "*" : "")).ToArray();
    }

    [Fact]
    public void WindowListsUnlockedTanksInUnlockOrder()
    {
        Play.Menu();
        // Tanks held out of unlock order; the saved Storm needs progress 5.
        System.Array.Reverse(Object.FindObjectOfType<PlayerTank_all>().Tanks);
        GameManager.progress = 2;
        // Tank(2) is selected even though progress 2 is below its unlock, so opening the window
        // has to fall back to Tank(0), as the next asserts check.
        GameManager.SelectedTank = PlayerTank_all.Tank(2).Entity;
        Play.Do(Choose);
        // The reversed array still lists in unlock order, and Storm is left out.
        Assert.Equal(new[] { "Scout*", "Hunter" }, Tiles());
        Assert.Same(PlayerTank_all.Tank(0).Entity, GameManager.SelectedTank);
        TankPanelDrawer hunter = Play.Find("TankList").GetComponentsInChildren<TankPanelDrawer>()[1];
        Assert.Equal("Hunter1", hunter.TankImage.sprite.name);
        Assert.Equal(310, ((RectTransform)hunter.transform).anchoredPosition.x);
        // Of Hunter's three level marks, only the first is shown.
        Assert.Equal(new[] { true, false, false }, hunter.TankLevel.Marks.Select(m => m.activeSelf));
        // A tile redrawn locked shows its tank's name again once the progress reaches it.
        GameManager.progress = 0;
        Play.Do("click Hunter");
        // A click made with progress 0 redraws the Hunter tile as locked, which hides its name.
        Assert.False(hunter.TankName.enabled);
        GameManager.progress = 2;
        Play.Do("click Scout");
        Assert.True(hunter.TankName.enabled);
    }

    [Fact]
    public void WindowShowsSelectedTankStatsInChosenLanguage()
    {
        Play.Start();
        // Output captures the console text printed during the whole run, including the dump from
        // the "show" command, so the labels are checked through the captured lines.
        string output = Play.Output(() => Play.Do(new[] { "click Russian", "wait 3" }.Concat(Choose).Append("show").ToArray()));
        Assert.Contains("LevelText: Уровень: Sands 1", output);
        Assert.Contains("LevelTypeText: Тип миссии: Уничтожить всех врагов", output);
        // No level has been won yet, so the shown money equals Game.StartMoneys.
        Assert.Contains("TankMoney: " + Game.StartMoneys, output);
        Assert.Contains("Rounds: 5", output);
        Assert.Equal(Enumerable.Repeat("hp", 6), Play.Find("HP").GetComponentsInChildren<Image>().Select(i => i.sprite.name));
        Assert.Equal(new[] { 1f, 5f, 2f }, new[] { "Damage", "Speed", "FireRate" }.Select(s => Play.Get<Slider>(s).value));
        Assert.Equal(Color.grey, Play.Get<Image>("Ricochet").color);
        Assert.Equal(Color.grey, Play.Get<Image>("Shards").color);
        Assert.Equal("one_shot", Play.Get<Image>("ShootType").sprite.name);
        Assert.Null(Play.Find("Scout1(Clone)"));
    }

    [Fact]
    public void ClickingTileSelectsThatTank()
    {
        Play.Menu();
        GameManager.progress = 5;
        Play.Do(Choose);
        Play.Do("click Storm");
        Assert.Equal(new[] { "Scout", "Hunter", "Storm*" }, Tiles());
        Assert.Same(PlayerTank_all.Tank(2).Entity, GameManager.SelectedTank);
        // Only sprites named "hp" are counted, and Storm has ten of them.
        Assert.Equal(10, Play.Find("HP").GetComponentsInChildren<Image>().Count(i => i.sprite.name == "hp"));
        Assert.Equal(new[] { 2f, 5f, 4f }, new[] { "Damage", "Speed", "FireRate" }.Select(s => Play.Get<Slider>(s).value));
        Assert.Equal(Color.white, Play.Get<Image>("Ricochet").color);
        Assert.Equal(Color.white, Play.Get<Image>("Shards").color);
        Assert.Equal("multi_shot", Play.Get<Image>("ShootType").sprite.name);
    }

    [Fact]
    public void PlayLoadsChosenLevelBehindCurtain()
    {
        Play.Menu();
        GameManager.progress = 10;
        Play.Do("click Levels", "wait 3", "click Tile11", "wait 2", "click Play");
        // Right after Play the menu is still loaded and the curtain is closing. The level loads
        // only after the one-second wait.
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.True(Play.Find("CurtainLeft").activeSelf);
        Play.Do("wait 1");
        Assert.Equal("level2", Application.loadedLevelName);
        Assert.Equal("Frost 1", GameManager.SelectedLevel.Name);
    }

    [Fact]
    public void ReopenedWindowListsTanksAnew()
    {
        Play.Menu();
        Play.Do(Choose);
        // With progress 0, only Scout is listed.
        Assert.Equal(new[] { "Scout*" }, Tiles());
        GameManager.progress = 2;
        // Progress rises while the window is open, so the tank list has to be rebuilt after
        // TankBack and reopening for Hunter to appear.
        Play.Do("click TankBack", "wait 2", "click Tile1", "wait 2", "click Hunter");
        Assert.Equal(new[] { "Scout", "Hunter*" }, Tiles());
        Assert.Equal(8, Play.Find("HP").GetComponentsInChildren<Image>().Length);
    }
}
