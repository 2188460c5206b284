// The game's data and prefabs, as the example host (Unity's part) holds them: levels, tanks, start
// figures, and the scenes it registers.
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static class Game
{
    /// <summary>
    /// Boot assigns this through GameManager.Moneys, whose setter also writes SaveData.Moneys, so
    /// the saved money starts at 300 as well.
    /// </summary>
    public const int StartMoneys = 300;
    public static List<LevelsContainer.Zone> Zones;
    public static GameObject Explosion, Enemy, EnemyTurret;
    public static Material Truck;

    /// <summary>
    /// A fresh start: an empty world, the start figures, the prefabs, the tanks and the scenes.
    /// </summary>
    public static void Boot()
    {
        Host.Reset();
        I2.Loc.LocalizationManager.CurrentLanguage = "English";
        // GameManager's figures are static and outlive a scene, so each boot sets them back; the
        // SelectedTank setter raises OnSelectedTankChanged with null.
        GameManager.SelectedTank = null;
        GameManager.SelectedLevel = null;
        GameManager.progress = 0;
        GameManager.SaveData.LastLevel = 0;
        GameManager.SaveData.DefaultTankId = 0;
        GameManager.Moneys = StartMoneys;
        Truck = new Material("truck_tracks");
        // Explosion has to be assigned before any tank's factory runs, because that factory copies
        // Explosion into each vehicle's ExplosionPrefab.
        Explosion = Host.Prefab(() => new GameObject("Explosion"));
        // Enemy has 3 lives, speed 4 and one gun. EnemyTurret has speed 0, which makes it unable
        // to move and marks it as a turret.
        Enemy = Tank("Enemy", false, 3, 4, 1, 1, 0.5f, 3, WeaponManager.TypeShoot.oneShot);
        EnemyTurret = Tank("EnemyTurret", false, 4, 0, 1, 1, 0.5f, 3, WeaponManager.TypeShoot.oneShot);

        Zones = new List<LevelsContainer.Zone>();
        string[] zoneNames = { "Sands", "Frost" };
        // Zones are numbered from 1, so zoneNames is read at z - 1: zone 1 is "Sands" and zone 2
        // is "Frost".
        for (int z = 1; z <= 2; z++)
        {
            LevelsContainer.Zone zone = new LevelsContainer.Zone();
            for (int id = 1; id <= 10; id++)
            {
                // Each level of zone z loads scene "level" + z, which is registered below. Odd ids
                // are DestroyAll and even ids are DestroyBase, and the reward rises by 30 for each
                // step of getProgress.
                zone.Levels.Add(new LevelEntity
                {
                    Name = zoneNames[z - 1] + " " + id,
                    SceneName = "level" + z,
                    Type = id % 2 == 1 ? LevelType.DestroyAll : LevelType.DestroyBase,
                    Image = Art("level" + z),
                    RewardMoney = 90 + 30 * LevelsContainer.getProgress(z, id),
                    Zone = z,
                    idInZone = id,
                });
            }
            Zones.Add(zone);
        }

        PlayerTank_all tanks = new GameObject("Tanks").AddComponent<PlayerTank_all>();
        // Each tank's id equals its index in this array. The length of its prices array sets how
        // many stages it has, and needLevel runs parallel to it: Scout and Hunter have 3 stages,
        // Storm has 2.
        tanks.Tanks = new[]
        {
            Player(0, "Scout", new[] { 0, 100, 250 }, new[] { 0, 1, 2 }, 1, WeaponManager.TypeShoot.oneShot),
            Player(1, "Hunter", new[] { 0, 200, 400 }, new[] { 2, 3, 4 }, 2, WeaponManager.TypeShoot.oneShot),
            Player(2, "Storm", new[] { 0, 500 }, new[] { 5, 6 }, 2, WeaponManager.TypeShoot.multiShot),
        };

        Host.RegisterScene("menu", MenuScene.Build);
        Host.RegisterScene("level1", LevelScene.Build);
        Host.RegisterScene("level2", LevelScene.Build);
    }

    static PlayerTank_object Player(int id, string name, int[] prices, int[] needLevel, int guns, WeaponManager.TypeShoot type)
    {
        TankEntity tank = new TankEntity { Name = name, Id = id, Prices = prices, NeedLevel = needLevel };
        tank.Prefabs = new GameObject[prices.Length];
        tank.Images = new Sprite[prices.Length];
        for (int stage = 0; stage < prices.Length; stage++)
        {
            // For each stage, lives are 6 + 2·stage + 2·id, damage is 1 + stage, rate is 2 + id
            // and ammo is 5 + 2·stage. Hunter (id 1) at stage index 2 gets 12 lives, 3 damage,
            // rate 3 and 9 rounds.
            tank.Prefabs[stage] = Tank(name + (stage + 1), true, 6 + 2 * stage + 2 * id, 5, guns, 1 + stage, 2 + id, 5 + 2 * stage, type);
            tank.Images[stage] = Art(name + (stage + 1));
        }
        return new PlayerTank_object { Entity = tank };
    }

    /// <summary>
    /// A tank prefab: body with tracks, a turret carrying the weapon, its guns and their barrels.
    /// </summary>
    static GameObject Tank(string name, bool player, float lives, float speed, int guns, float damage, float rate, int ammo, WeaponManager.TypeShoot type)
    {
        return Host.Prefab(() =>
        {
            GameObject go = new GameObject(name);
            go.tag = player ? "red" : "blue";
            // The player gets a PlayerController and an enemy a ChaseTank. The cast to Vehicle
            // gives both branches of the conditional one type.
            Vehicle vehicle = player ? go.AddComponent<PlayerController>() : (Vehicle)go.AddComponent<ChaseTank>();
            vehicle.SelectedTeam = player ? Team.Red : Team.Blue;
            vehicle.Lives = lives;
            vehicle.speed = speed;
            // Speed 0 turns off movement, and the same test marks the ChaseTank as a turret
            // further down.
            vehicle.canMove = speed > 0;
            vehicle.ExplosionPrefab = Explosion;
            Box(go, new Vector3(0, 0.75f, 0), new Vector3(2, 1.5f, 3));
            go.GetComponent<Rigidbody>().drag = 2;
            go.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
            Mesh("Body", go.transform, Truck);
            GameObject turret = Obj("Turret", go.transform, new Vector3(0, 1, 0));
            vehicle.Turret = turret.transform;
            ChaseTank enemy = vehicle as ChaseTank;
            if (enemy)
            {
                enemy.TurretObject = turret;
                // I_Turret is true only for speed-0 tanks, that is EnemyTurret.
                // GamemodeDestroyBase counts only these as targets.
                enemy.I_Turret = speed == 0;
                enemy.getNewPathTime = 1;
            }
            WeaponManager weapon = turret.AddComponent<WeaponManager>();
            weapon.typeShoot = type;
            weapon.AmmoMax = ammo;
            for (int i = 0; i < guns; i++)
            {
                // Guns are spread 0.4 apart and centred on the turret, one unit ahead of it: with
                // 2 guns the x offsets are -0.2 and 0.2, and a single gun sits at 0.
                GunBase gun = Add<GunBase>("Cannon" + (i + 1), turret.transform, new Vector3(0.4f * i - 0.2f * (guns - 1), 0, 1));
                gun.Damage = damage;
                gun.Speed = rate;
                // Ricochet comes on whenever there is more than one gun; shards come on only in
                // multiShot mode.
                gun.IsRicochet = guns > 1;
                gun.IsShards = type == WeaponManager.TypeShoot.multiShot;
                // guns and trunks receive one entry for each loop pass, so they stay
                // index-aligned: trunk i is the barrel of gun i.
                weapon.guns.Add(gun);
                Transform barrel = Obj("Barrel" + (i + 1), gun.transform).transform;
                weapon.trunks.Add(new WeaponManager.trunk { MyTrunk = barrel, Force = 0.3f, TwinTrunk = new Twin.TwinObject { back = true } });
            }
            return go;
        });
    }
}
