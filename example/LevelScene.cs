// A level scene, as the example host (Unity's part) builds it: ground, a mud zone, the enemies of
// both level kinds (each kind's set is an OptionalObject), the game mode, the camera, the battle UI,
// the victory screen and the loading curtain.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class LevelScene
{
    public static void Build()
    {
        // Build reads SelectedLevel and SelectedTank, so when the scene is started without the
        // menu it fills them in first.
        if (GameManager.SelectedLevel == null)
        {
            // Started straight from this scene: its first level, as the menu would have chosen it.
            GameManager.SelectedLevel = Game.Zones[Application.loadedLevelName == "level2" ? 1 : 0].Levels[0];
            GameManager.SelectedTank = PlayerTank_all.Tank(GameManager.SaveData.DefaultTankId).Entity;
        }
        Add<LevelsContainer>("LevelsContainer").Zones = Game.Zones;
        // GamemodeManager.Awake reads SelectedLevel, PlayerSpawn and every OptionalObject, so all
        // of these have to exist before its Awake runs.
        GamemodeManager mode = Add<GamemodeManager>("Gamemode");
        mode.ground = Obj("Ground").transform;
        // The ground box is 200 by 200 and 1 thick; its centre at y -0.5 puts its top at y 0.
        Box(mode.ground.gameObject, new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        mode.PlayerSpawn = Obj("Spawn", null, new Vector3(0, 0, -6)).transform;
        AdServices();

        // The camera hangs off the CameraFollow rig, 30 up and 17 back, and is pitched 60 degrees
        // down.
        Camera camera = Add<Camera>("Camera", Add<CameraFollow>("CameraRig").transform, new Vector3(0, 30, -17));
        camera.tag = "MainCamera";
        camera.transform.localRotation = Quaternion.Euler(60, 0, 0);

        PhisicsZones mud = Add<PhisicsZones>("Mud", null, new Vector3(-8, 0, 0));
        // The mud box is a trigger of 8 by 8 by 2, centred 1 up so its bottom rests on the ground.
        Box(mud.gameObject, new Vector3(0, 1, 0), new Vector3(8, 2, 8), true);
        mud.Effect = mud.GetComponent<EffectZone>();
        mud.Effect.Friction = 4;
        GameObject crate = Obj("Crate", null, new Vector3(6, 0, -2));
        crate.tag = "trash";
        Box(crate, new Vector3(0, 0.5f, 0), Vector3.one);

        // This set's Type keeps its default, while the other set is set to DestroyBase.
        // GamemodeManager.Awake activates only the set whose Type matches the level.
        Transform all = Add<OptionalObject>("DestroyAllEnemies").transform;
        Enemy(Game.Enemy, "Enemy1", all, new Vector3(8, 0, 8), 0);
        Enemy(Game.Enemy, "Enemy2", all, new Vector3(-8, 0, 10), 0);
        // A yaw of 180 turns Turret1 to face the spawn at negative z.
        Enemy(Game.EnemyTurret, "Turret1", all, new Vector3(0, 0, 14), 180);
        OptionalObject baseSet = Add<OptionalObject>("DestroyBaseEnemies");
        baseSet.Type = LevelType.DestroyBase;
        Enemy(Game.Enemy, "BaseTank1", baseSet.transform, new Vector3(0, 0, 14), 180);
        // Only active ChaseTanks are counted, so a DestroyBase level has 2 targets (the two
        // turrets). The DestroyAll set counts all 3 of its tanks.
        Enemy(Game.EnemyTurret, "BaseTurret1", baseSet.transform, new Vector3(-5, 0, 16), 180);
        Enemy(Game.EnemyTurret, "BaseTurret2", baseSet.transform, new Vector3(5, 0, 16), 180);

        Transform canvas = Ui("Canvas", null, 0, 0, 1920, 1080).transform;
        InputManager input = Add<InputManager>("Input");
        // The dead zone is a 500 by 250 rectangle from the origin.
        input.DeadZone = new Rect(0, 0, 500, 250);
        input.ammoView = Ui<ViewObject>("Ammo", canvas, 1500, 100);
        input.ammoView.gameObject.AddComponent<HorizontalLayoutGroup>();
        // The ammo view lays its icons out in its own RectTransform, and the HorizontalLayoutGroup
        // lines them up.
        input.ammoView.Mesto = (RectTransform)input.ammoView.transform;
        input.ammoView.HpPrefab = Art("round");
        input.ammoView.InactivePrefab = Art("round_empty");
        input.ammoView.minWidth = input.ammoView.minHeight = 40;

        WeaponMenu weapons = Ui<Image>("WeaponMenu", canvas, 250, 300).gameObject.AddComponent<WeaponMenu>();
        Anim(weapons.gameObject, new RuntimeAnimatorController().When("FadeIn", true, "Shown").When("FadeOut", true, "Hidden", "DisableMenu"));
        Btn("Weapons", canvas, weapons.Show, 100, 100);
        // Each lambda holds a fixed gun index, 0 or 1.
        Btn("Gun1", weapons.transform, () => weapons.SelectGun(0), 0, 0);
        Btn("Gun2", weapons.transform, () => weapons.SelectGun(1), 0, 80);

        GameObject pausePanel = Ui("PauseMenu", canvas);
        // The pause panel starts inactive; pause.Show is reached through the Pause button.
        pausePanel.SetActive(false);
        PauseMenu pause = pausePanel.AddComponent<PauseMenu>();
        pause.anim = Anim(pausePanel, Window("OnEndAnimate"));
        Txt("Paused", pausePanel.transform, "Paused");
        Btn("Resume", pausePanel.transform, pause.Hide, 0, -100);
        Btn("Pause", canvas, pause.Show, 300, 100);

        mode.WinMenu = Win(canvas);
        ScreenManager screens = canvas.gameObject.AddComponent<ScreenManager>();
        // The curtain is the canvas's last child, which makes it draw over the rest of the UI.
        Loading(canvas, screens);
    }

    static void Enemy(GameObject prefab, string name, Transform parent, Vector3 position, float yaw)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab, position, Quaternion.Euler(0, yaw, 0));
        go.name = name;
        // SetParent without a second argument keeps the world position and yaw given to
        // Instantiate.
        go.transform.SetParent(parent);
    }

    static WinMenu Win(Transform canvas)
    {
        GameObject go = Ui("WinMenu", canvas);
        Anim(go, Window("OnEndAnimate"));
        WinMenu win = go.AddComponent<WinMenu>();
        Transform t = go.transform;
        for (int i = 0; i < 3; i++)
        {
            // The three belts share x 960 and step down 150 each: y 800, 650 and 500.
            RatingBelt belt = Ui<RatingBelt>("Belt" + (i + 1), t, 960, 800 - 150 * i);
            belt.percentText = Txt("Percent" + (i + 1), belt.transform);
            belt.scoreText = Txt("Score" + (i + 1), belt.transform, "", 200);
            belt.iconImage = Ui<Image>("Icon" + (i + 1), belt.transform, -200);
            belt.active = Art("star");
            win.ratingBelts.Add(belt);
        }
        win.resultScorePanel = Ui("ResultPanel", t, 960, 300);
        win.resultScorePanel.AddComponent<UIMoveTweener>();
        win.resultScoreText = Txt("Total", win.resultScorePanel.transform);
        win.advPanel = Ui("AdOffer", t, 960, 200);
        win.scoreBonusText = Txt("Bonus", win.advPanel.transform);
        Btn("Watch", win.advPanel.transform, win.OnWatchAdvClick, -150, -80);
        Btn("Skip", win.advPanel.transform, win.OnCencelAdvClick, 150, -80);
        // OK goes back to the menu through the LoadingUI instance rather than loading the scene
        // directly.
        win.okButton = Btn("OK", t, () => LoadingUI.instance.LoadSceneByName("menu"), 960, 100).gameObject;
        win.moneyText = Txt("WinMoney", t, "", 1700, 1000);
        return win;
    }
}
