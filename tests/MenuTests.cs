/*
 * Checks the menu scene: first start and saved state, panel navigation with and without the
 * curtain, scene loading, level tiles and tank upgrades in the shop. Tests start the menu through
 * Play or Commands.Load, then feed clicks and waits and read results from GameManager, the saved
 * prefs and scene objects.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartLoadsSavedFiguresAndAsksForLanguageOnce()
    {
        Play.Start();
        TankEntity scout = PlayerTank_all.Tank(0).Entity, hunter = PlayerTank_all.Tank(1).Entity;
        Assert.Same(scout, GameManager.SelectedTank);
        Assert.True(scout.Active);
        Assert.True(Play.Find("Language").activeSelf);
        // Until a language is picked the map panel and its camera stay disabled; picking one saves
        // it under "Lang" and turns both on.
        Assert.False(Play.Get<SelectLevelCamera>("MapPanel").enabled);
        Assert.False(Play.Get<CameraDragable>("MapCamera").enabled);

        Play.Do("click Russian");
        Assert.Equal("Russian", PlayerPrefs.GetString("Lang"));
        Assert.False(Play.Find("Language").activeSelf);
        Assert.True(Play.Get<SelectLevelCamera>("MapPanel").enabled);
        Assert.True(Play.Get<CameraDragable>("MapCamera").enabled);

        // Next start: the saved money and tank, no language window.
        GameManager.SaveData.Moneys = 900;
        GameManager.SelectTankById(1);
        Commands.Load("menu");
        Assert.Equal(900, GameManager.Moneys);
        Assert.Equal("900", Play.Text("MapMoney"));
        Assert.Same(hunter, GameManager.SelectedTank);
        Assert.True(hunter.Active);
        Assert.False(scout.Active);
        Assert.False(Play.Find("Language").activeSelf);

        // With debug set it shows even so.
        Host.LoadScene("menu");
        // debug is set after the scene loads but before its first step, and the language window
        // then shows though a language is already saved.
        MainMenuController.i.debug = true;
        Host.Step();
        Assert.True(Play.Find("Language").activeSelf);
    }

    [Fact]
    public void PanelsOpenAndGoBackDirectlyAndThroughTheCurtain()
    {
        Play.Menu();
        Animator map = Play.Get<Animator>("MapPanel");
        ScreenManager screens = Play.Get<ScreenManager>("Canvas");
        Play.Do("click Shop");
        Assert.True(Play.Find("Shop").activeSelf);
        Assert.False(map.gameObject.activeSelf);
        // Opening Shop hides the map and pushes its animator on the back list; going back pops it
        // and shows the map again.
        Assert.Equal(new[] { map }, screens.m_Backlist);
        Play.Do("click ShopBack");
        Assert.True(map.gameObject.activeSelf);
        Assert.False(Play.Find("Shop").activeSelf);
        Assert.Empty(screens.m_Backlist);
        // Closed and reopened within one frame: the reopened panel stays.
        screens.OpenPanel(Play.Get<Animator>("Shop"));
        screens.OpenLast();
        Play.Do("wait 0.1");
        Assert.True(map.gameObject.activeSelf);

        Transform left = Play.Find("CurtainLeft").transform, right = Play.Find("CurtainRight").transform;
        Play.Do("click Levels");
        Assert.True(left.gameObject.activeSelf);
        Assert.False(Play.Find("LevelList").activeSelf);
        // At 0.5 s the curtains meet at local zero and the list has replaced the map behind them;
        // by 2.5 s the left one is at -960 and both are inactive.
        Play.Do("wait 0.5");
        Assert.Equal(Vector3.zero, left.localPosition);
        Assert.Equal(Vector3.zero, right.localPosition);
        Assert.True(Play.Find("LevelList").activeSelf);
        Assert.False(map.gameObject.activeSelf);
        Play.Do("wait 2");
        Assert.Equal(new Vector3(-960, 0, 0), left.localPosition);
        Assert.False(left.gameObject.activeSelf || right.gameObject.activeSelf);

        Play.Do("click ListBack", "wait 0.5");
        Assert.True(map.gameObject.activeSelf);
        Assert.False(Play.Find("LevelList").activeSelf);
        Play.Do("wait 2");
        Assert.False(left.gameObject.activeSelf);

        MainMenuController menu = MainMenuController.i;
        LoadingUI.instance.LoadSceneById(0);
        // The menu controller survives 0.4 s of the load and is replaced by 0.6 s.
        Play.Do("wait 0.4");
        Assert.Same(menu, MainMenuController.i);
        Play.Do("wait 0.2");
        Assert.NotSame(menu, MainMenuController.i);
    }

    [Fact]
    public void AHiddenLoadingPanelShownForALevelLoadsIt()
    {
        Game.Boot();
        Host.LoadScene("menu");
        GameObject panel = Play.Find("Loading");
        // The panel is inactive and not auto-starting, yet LoadLevel(1, 1) still reaches the
        // level1 scene within 1 s.
        panel.SetActive(false);
        panel.GetComponent<LoadingUI>().IsAutoStart = false;
        Play.Do("wait 0.1");
        LevelsContainer.I.LoadLevel(1, 1);
        Play.Do("wait 1");
        Assert.Equal("level1", Application.loadedLevelName);
    }

    [Fact]
    public void LevelTileDrawsItsLevelAndOpensOnlyReachedOnes()
    {
        Play.Menu();
        Play.Do("click Levels", "wait 2");
        // Tile 12 is Frost 2, a DestroyBase level drawn with the level2 sprite; Load12 later opens
        // scene level2, not a scene numbered 12.
        Assert.Equal("Frost 2", Play.Text("Name12"));
        Assert.Equal("DestroyBase", Play.Text("Type12"));
        Assert.Equal("level2", Play.Get<Image>("Image12").sprite.name);
        Assert.False(Play.Find("Done1").activeSelf);
        GameManager.progress = 1;
        // Raising progress to 1 and notifying the container marks tile 1 done and leaves tile 2
        // undone, so Tile2 can be selected while Tile3 cannot.
        LevelsContainer.I.OnProgressChanged(1, 1);
        Assert.True(Play.Find("Done1").activeSelf);
        Assert.False(Play.Find("Done2").activeSelf);

        Play.Do("click Tile3");
        Assert.Null(GameManager.SelectedLevel);
        Assert.False(Play.Find("SelectTank").activeSelf);
        Play.Do("click Tile2");
        Assert.Equal("Sands 2", GameManager.SelectedLevel.Name);
        Assert.True(Play.Find("SelectTank").activeSelf);

        Play.Do("click TankBack", "click Load12", "wait 1");
        Assert.Equal("Frost 2", GameManager.SelectedLevel.Name);
        Assert.Equal("level2", Application.loadedLevelName);
    }

    [Fact]
    public void UpgradePaysTheNextStageOnlyWhenAffordableAndNotPastTheLast()
    {
        Play.Menu();
        Play.Do("click Shop");
        TankEntity scout = GameManager.SelectedTank;
        Assert.Equal("Scout", Play.Text("ShopTankName"));
        Assert.Equal("1 GRADE", Play.Text("ShopTankGrade"));
        Assert.Equal("300", Play.Text("ShopMoney"));
        // The first stage costs 100, taking money from 300 to 200; the next costs more than 200,
        // so the second click only prints the notice.
        Play.Do("click Upgrade");
        Assert.Equal(1, scout.UpgradeStage);
        Assert.Equal("2 GRADE", Play.Text("ShopTankGrade"));
        Assert.Equal("Scout2", Play.Get<Image>("ShopTankImage").sprite.name);
        Assert.Equal("200", Play.Text("ShopMoney"));

        Assert.Contains("Not enought moneys.", Play.Output(() => Play.Do("click Upgrade")));
        Assert.Equal(1, scout.UpgradeStage);
        Assert.Equal(200, GameManager.Moneys);
        Assert.Equal("2 GRADE", Play.Text("ShopTankGrade"));

        GameManager.Moneys = 1000;
        // With 1000 the first click pays 250 to reach stage 2 and the second leaves stage and
        // money as they are; the grade label shows stage plus one.
        Play.Do("click Upgrade", "click Upgrade");
        Assert.Equal(2, scout.UpgradeStage);
        Assert.Equal(750, GameManager.Moneys);
        Assert.Equal("3 GRADE", Play.Text("ShopTankGrade"));
        Assert.Equal("750", Play.Text("ShopMoney"));
    }
}
