// The menu scene, as the example host (Unity's part) builds it: level map, level list, tank choice,
// shop, language window and loading curtain, with each button wired to its handler.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class MenuScene
{
    public static void Build()
    {
        LevelsContainer levels = Add<LevelsContainer>("LevelsContainer");
        levels.Zones = Game.Zones;
        MainMenuController menu = Add<MainMenuController>("MainMenu");
        menu.debug = false;
        AdServices();
        // CommonGUICommands.LoadData raises OnDataLoaded, and the map camera's Init and the map
        // window's Init are hooked to it further down.
        CommonGUICommands common = Add<CommonGUICommands>("Common");

        Camera camera = Add<Camera>("MapCamera");
        camera.tag = "MainCamera";
        // CameraDragable pans the map camera sideways with the mouse and does nothing while there
        // are touches.
        camera.gameObject.AddComponent<CameraDragable>();
        AstarPath astar = Add<AstarPath>("Astar");
        GameObject map = Obj("Map");
        GameObject mapTank = Obj("MapTank");
        Mesh("MapTankBody", mapTank.transform, Game.Truck);

        Transform canvas = Ui("Canvas", null, 0, 0, 1920, 1080).transform;
        ScreenManager screens = canvas.gameObject.AddComponent<ScreenManager>();
        // loading is assigned only at the end of Build. The ListBack and Levels lambdas capture
        // the variable, not its value, so they see the curtain when clicked but would get null if
        // run before that.
        LoadingUI loading = null;

        // Level map
        GameObject mapPanel = Ui("MapPanel", canvas);
        // mapAnim becomes the ScreenManager's initially open panel further down, so the map is the
        // first screen.
        Animator mapAnim = Anim(mapPanel, Window());
        SelectLevelCamera mapCamera = mapPanel.AddComponent<SelectLevelCamera>();
        mapCamera.camera = camera.transform;
        mapCamera.camPosOffset = new Vector3(0, 40, -40);
        mapCamera.speed = 5;
        mapCamera.limitMax = 60;
        mapCamera.deltaForce = 30;
        mapCamera.addFoceValue = 5;
        mapCamera.addForceTime = 0.3f;
        mapCamera.twinLimit.time = 0.5f;
        SelectLevelWindow window = mapPanel.AddComponent<SelectLevelWindow>();
        window.MoneyLabel = Txt("MapMoney", mapPanel.transform, "", 1700, 1000);
        window.sceneContainer = map;
        window.playerTankPrefab = mapTank;
        window.groundWidth = 280;
        window.astar = astar;
        window.BaseGround = Obj("BaseGround").transform;
        // The standard ground prefab has 1 material slot and the border prefab has 7.
        window.groundStandardPrefab = Ground("Ground", 1);
        window.groundBorderPrefab = Ground("GroundBorder", 7);
        window.darkZonePrefab = Host.Prefab(() => new GameObject("DarkZone"));
        window.levelDrawlerPrefab = Marker();
        // Zones are added in the order of Game.Zones, sand then snow, and each gets four materials
        // named after it: sand0 to sand3 and snow0 to snow3.
        foreach (string zone in new[] { "sand", "snow" })
        {
            Material[] materials = new Material[4];
            for (int i = 0; i < 4; i++)
                materials[i] = new Material(zone + i);
            window.zonesMaterials.Add(new SelectLevelWindow.ZoneMaterials { materials = materials });
        }
        common.OnDataLoaded.AddListener(mapCamera.Init);
        common.OnDataLoaded.AddListener(window.Init);

        // Level list
        GameObject list = Ui("LevelList", canvas);
        // The level list starts inactive and is opened through the map panel's Levels button.
        list.SetActive(false);
        Animator listAnim = Anim(list, Window());
        for (int z = 1; z <= Game.Zones.Count; z++)
        {
            for (int id = 1; id <= Game.Zones[z - 1].Levels.Count; id++)
            {
                int n = LevelsContainer.getProgress(z, id);
                // Integer arithmetic places each tile by its number n. x is 200 + (160·(n-1) mod
                // 1600) and y drops 300 for every 10 tiles: n = 1 lands at (200, 900), n = 10 at
                // (1640, 900) and n = 11 at (200, 600).
                GameObject tile = Ui("Tile" + n, list.transform, 200 + 160 * (n - 1) % 1600, 900 - 300 * ((n - 1) / 10));
                LevelDrawer drawer = tile.AddComponent<LevelDrawer>();
                drawer.Zone = z;
                drawer.LevelId = id;
                drawer.LevelName = Txt("Name" + n, tile.transform);
                drawer.LevelType = Txt("Type" + n, tile.transform);
                drawer.LevelImage = Ui<Image>("Image" + n, tile.transform);
                drawer.Done = Ui("Done" + n, tile.transform);
                // Clicking the tile itself selects the level, and the Load button 80 below it
                // loads the level.
                tile.AddComponent<Button>().onClick.AddListener(drawer.Select);
                Btn("Load" + n, tile.transform, drawer.Load, 0, -80);
            }
        }
        Btn("ListBack", list.transform, () => loading.OpenLastMenu(), 100, 100);
        // The list is opened through the loading curtain's OpenMenu, while the shop is opened
        // directly through ScreenManager.OpenPanel.
        Btn("Levels", mapPanel.transform, () => loading.OpenMenu(listAnim), 100, 100);

        // Tank choice
        GameObject choice = Ui("SelectTank", canvas);
        choice.SetActive(false);
        // The menu controller holds the tank window's Animator, not its SelectTankWindow
        // component.
        menu.SelectTankWindow = Anim(choice, Window());
        SelectTankWindow tanks = choice.AddComponent<SelectTankWindow>();
        tanks.TankSelectionScroll = Ui<ScrollRectSnap>("TankScroll", choice.transform, 300, 700);
        tanks.TankSelectionScroll.panel = (RectTransform)Ui("TankList", tanks.TankSelectionScroll.transform).transform;
        tanks.TankSelectionElementPrefab = TankTile();
        tanks.SelectedTankInfoPanel = TankInfo(choice.transform);
        // Play gets no action here.
        tanks.PlayButton = Btn("Play", choice.transform, null, 1700, 100);
        tanks.LevelText = Txt("LevelText", choice.transform, "", 300, 1000);
        tanks.LevelTypeText = Txt("LevelTypeText", choice.transform, "", 300, 950);
        tanks.MoneyText = Txt("TankMoney", choice.transform, "", 1700, 1000);
        Btn("TankBack", choice.transform, screens.OpenLast, 100, 100);

        // Shop
        GameObject shopPanel = Ui("Shop", canvas);
        shopPanel.SetActive(false);
        Animator shopAnim = Anim(shopPanel, Window());
        ShopWindow shop = shopPanel.AddComponent<ShopWindow>();
        shop.SelectedTankDrawer = shopPanel.AddComponent<SelectedTankDrawer>();
        shop.SelectedTankDrawer.TankName = Txt("ShopTankName", shopPanel.transform, "", 900, 800);
        shop.SelectedTankDrawer.TankImage = Ui<Image>("ShopTankImage", shopPanel.transform, 900, 600);
        shop.SelectedTankDrawer.TankLevel = Txt("ShopTankGrade", shopPanel.transform, "", 900, 400);
        shop.MoneyText = Txt("ShopMoney", shopPanel.transform, "", 1700, 1000);
        Btn("Upgrade", shopPanel.transform, menu.OnUpgradePressed, 900, 200);
        Btn("ShopBack", shopPanel.transform, screens.OpenLast, 100, 100);
        Btn("Shop", mapPanel.transform, () => screens.OpenPanel(shopAnim), 400, 100);
        menu.ShoppingWindow = shop;
        // The map panel is the screen that opens first, and the Back buttons return through the
        // ScreenManager's OpenLast.
        screens.initiallyOpen = mapAnim;
        menu.ScreenManager = screens;

        // Language window
        GameObject lang = Ui("Language", canvas);
        lang.SetActive(false);
        LangSelectWindow langWindow = lang.AddComponent<LangSelectWindow>();
        // The language names are the same strings Boot gives LocalizationManager.CurrentLanguage.
        Btn("English", lang.transform, () => langWindow.SelectLanguage("English"), 800, 540);
        Btn("Russian", lang.transform, () => langWindow.SelectLanguage("Russian"), 1100, 540);
        menu.LangSelectWindow = lang;

        loading = Loading(canvas, screens);
        menu.loadingPanel = loading.gameObject;
    }

    static GameObject Ground(string name, int materials)
    {
        return Host.Prefab(() =>
        {
            GameObject go = new GameObject(name);
            // new Material[materials] is an array of that many empty slots, which sets how many
            // materials the renderer holds.
            Mesh(name + "Mesh", go.transform, new Material[materials]);
            return go;
        });
    }

    /// <summary>
    /// A level's marker on the map, with the truck that drives around it.
    /// </summary>
    static GameObject Marker()
    {
        return Host.Prefab(() =>
        {
            GameObject go = new GameObject("Marker");
            // The marker's collider is a unit box at its centre.
            Box(go, Vector3.zero, Vector3.one);
            LevelDrawlerThreeD marker = go.AddComponent<LevelDrawlerThreeD>();
            marker.Number = Txt("Number", go.transform);
            marker.Done = Obj("Done", go.transform);
            marker.Locked = Obj("Locked", go.transform);
            // The truck sits half a unit off the marker on x and z, and its parant field points
            // back at the marker.
            MoveObject truck = Add<MoveObject>("Truck", go.transform, new Vector3(0.5f, 0, 0.5f));
            truck.parant = marker;
            truck.speed = 3;
            Mesh("TruckBody", truck.transform, Game.Truck);
            return go;
        });
    }

    static GameObject TankTile()
    {
        return Host.Prefab(() =>
        {
            // A tile is a 300 by 300 UI object with no parent; the tank window gets it as
            // TankSelectionElementPrefab.
            GameObject go = Ui("TankTile", null, 0, 0, 300, 300);
            go.AddComponent<Button>();
            TankPanelDrawer drawer = go.AddComponent<TankPanelDrawer>();
            drawer.TankName = Txt("TileTankName", go.transform);
            drawer.TankImage = Ui<Image>("TileTankImage", go.transform);
            drawer.LockedTankSprite = Art("locked");
            drawer.TankLevel = Ui<LevelsBelt>("Belt", go.transform);
            // Three marks cover the most stages any tank has, which is 3 for Scout and Hunter.
            drawer.TankLevel.Marks = new GameObject[3];
            for (int i = 0; i < 3; i++)
                drawer.TankLevel.Marks[i] = Ui("Mark" + (i + 1), drawer.TankLevel.transform);
            drawer.Active = Txt("Active", go.transform, "Active").gameObject;
            drawer.Locked = Ui("Locked", go.transform);
            drawer.LockedText = Txt("LockedText", drawer.Locked.transform);
            return go;
        });
    }

    static SelectedTankItemInfo TankInfo(Transform parent)
    {
        SelectedTankItemInfo info = Ui<SelectedTankItemInfo>("TankInfo", parent, 1300, 600);
        Transform t = info.transform;
        info.hpView = Ui<ViewObject>("HP", t);
        info.hpView.gameObject.AddComponent<HorizontalLayoutGroup>();
        info.hpView.Mesto = (RectTransform)info.hpView.transform;
        info.hpView.HpPrefab = Art("hp");
        info.hpView.InactivePrefab = Art("hp_empty");
        // The three sliders step down 80 each and share a maximum of 10.
        info.damageSlider = Ui<Slider>("Damage", t, 0, -80);
        info.speedSlider = Ui<Slider>("Speed", t, 0, -160);
        info.fireRateSlider = Ui<Slider>("FireRate", t, 0, -240);
        info.damageSlider.maxValue = info.speedSlider.maxValue = info.fireRateSlider.maxValue = 10;
        info.roundsText = Txt("Rounds", t, "", 0, -320);
        // The ricochet and shard icons sit side by side, with the shoot-type icon below them;
        // oneShoot and multiShoot are the sprites for the shoot type.
        info.ricochetImg = Ui<Image>("Ricochet", t, -100, -400);
        info.shardImg = Ui<Image>("Shards", t, 100, -400);
        info.typeShootImg = Ui<Image>("ShootType", t, 0, -480);
        info.multiShoot = Art("multi_shot");
        info.oneShoot = Art("one_shot");
        return info;
    }
}
