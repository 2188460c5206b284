/*
 * Drives level scenes frame by frame and checks battle behaviour: spawning and game modes, enemy
 * states and targeting, vehicle physics and damage, firing and reloading, gun choice, the camera
 * rig and the pause menu. Each test starts from Level, which calls Game.Boot, selects a level and
 * tank by index and loads the level scene. Play.Do then advances time or feeds taps and clicks,
 * and Rounds reads the ammo row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// The level scene for the zone's level n (1-based) and tank id, as the menu's Play leaves them.
    /// </summary>
    static PlayerController Level(int n, int tank = 0)
    {
        // Level and tank are chosen before the load, and every level loads the scene "level1", so
        // the selected level alone decides the mode, as the level 2 checks below show.
        Game.Boot();
        GameManager.SelectedLevel = Game.Zones[0].Levels[n - 1];
        GameManager.SelectedTank = PlayerTank_all.Tank(tank).Entity;
        Commands.Load("level1");
        return GamemodeManager.Player;
    }

    static int Rounds()
    {
        ViewObject view = InputManager.i.ammoView;
        // An icon counts as a loaded round only while its sprite is the view's HpPrefab, so empty
        // slots are left out.
        return Array.FindAll(view.GetComponentsInChildren<Image>(), i => i.sprite == view.HpPrefab).Length;
    }

    [Fact]
    public void LevelStartSpawnsThePlayerAndRunsTheLevelsMode()
    {
        PlayerController player = Level(1);
        Assert.Equal(new Vector3(0, 0, -6), player.transform.position);
        Assert.True(player.Weapon.isPlayer);
        // The ammo view holds a round per icon, empty until the first reload.
        Assert.Equal(5, InputManager.i.ammoView.transform.childCount);
        Assert.Equal(0, Rounds());
        // A weapon with no rounds gets an empty row.
        InputManager.i.ammoView.Init(0);
        Play.Do("wait 0.02");
        Assert.Equal(0, InputManager.i.ammoView.transform.childCount);
        Assert.Equal(6f, GamemodeManager.PlayersLifeMax);
        Assert.IsNotType<GamemodeDestroyBase>(GamemodeManager.CurrentGamemode);
        // Three matches the level 1 enemies these tests name: Enemy1, Enemy2 and Turret1.
        Assert.Equal(3, GamemodeManager.DestroyingObjectsCount);
        Assert.True(Play.Find("DestroyAllEnemies").activeSelf);
        Assert.False(Play.Find("DestroyBaseEnemies").activeSelf);

        Level(2);
        Assert.IsType<GamemodeDestroyBase>(GamemodeManager.CurrentGamemode);
        Assert.Equal(2, GamemodeManager.DestroyingObjectsCount);
        Assert.False(Play.Find("DestroyAllEnemies").activeSelf);
        ChaseTank tank = Play.Get<ChaseTank>("BaseTank1");
        Assert.Equal(ChaseTankState.SpawningFromBase, tank._state);
        // The base tank is still spawning at 1.5 s, near z = 12, and has left that state by 2.1 s.
        Play.Do("wait 1.5");
        Assert.InRange(tank.transform.position.z, 11.5f, 12.5f);
        Assert.Equal(ChaseTankState.SpawningFromBase, tank._state);
        Play.Do("wait 0.6");
        Assert.NotEqual(ChaseTankState.SpawningFromBase, tank._state);
        Assert.Equal(new Vector3(5, 0, 16), Play.Find("BaseTurret2").transform.position);
    }

    [Fact]
    public void EnemiesWanderShootTheNearestVisibleEnemyThenChase()
    {
        PlayerController player = Level(1);
        ChaseTank tank = Play.Get<ChaseTank>("Enemy1");
        Play.Do("wait 0.2");
        Assert.Equal(ChaseTankState.Wandering, tank._state);
        Assert.IsType<RandomPath>(tank.path);

        // By 0.6 s the tank has seen the player, switched to shooting and dropped its random path.
        Play.Do("wait 0.4");
        Assert.Same(player.transform, tank._target);
        Assert.Equal(ChaseTankState.Shooting, tank._state);
        Assert.IsNotType<RandomPath>(tank.path);
        Play.Do("wait 3");
        Assert.InRange((float)player.Lives, 0, 5);
        Assert.Equal(new Vector3(0, 0, 14), Play.Find("Turret1").transform.position);

        // Out of sight: the tank heads for where it last saw the player, then wanders again.
        Vector3 seen = player.transform.position;
        // Untagging the player hides it from the enemies' search, as the null target after one
        // step shows.
        player.tag = "Untagged";
        Play.Do("wait 0.02");
        Assert.Null(tank._target);
        Assert.InRange((tank.path.vectorPath[1] - seen).magnitude, 0, 3);
        Play.Do("wait 1");
        Assert.Equal(ChaseTankState.Wandering, tank._state);
        Assert.Equal(ChaseTankState.Wandering, Play.Get<ChaseTank>("Turret1")._state);
    }

    [Fact]
    public void AStuckTankTargetsTrashInFrontOrDropsItsPath()
    {
        PlayerController player = Level(1);
        player.tag = "Untagged";
        ChaseTank tank = Play.Get<ChaseTank>("Enemy1");
        // With speed 0 the tank does not move along its path, and within 0.3 s it targets the
        // crate ahead of it on +z.
        tank.speed = 0;
        tank.transform.position = new Vector3(6, 0, -5);
        tank.transform.rotation = Quaternion.identity;
        Play.Do("wait 0.3");
        Assert.Same(Play.Find("Crate").transform, tank._target);
        Assert.Equal(ChaseTankState.Shooting, tank._state);

        tank = Play.Get<ChaseTank>("Enemy2");
        tank.speed = 0;
        // Velocity is zeroed too, so Enemy2 stops at once; a different path object after 0.7 s
        // shows it gave up the old one.
        tank.rigid.velocity = Vector3.zero;
        Path path = tank.path;
        Play.Do("wait 0.7");
        Assert.NotSame(path, tank.path);
        // Against a tank or a wall it drops its path too.
        tank.transform.position = new Vector3(0, 0, 11);
        // Turret1 stood at (0, 0, 14), 3 units ahead of this spot along +z; the path is captured
        // 0.2 s after the move, and a new one must appear within the next 0.7 s.
        tank.transform.rotation = Quaternion.identity;
        Play.Do("wait 0.2");
        path = tank.path;
        Play.Do("wait 0.7");
        Assert.NotSame(path, tank.path);
    }

    [Fact]
    public void VehiclesDriveByForceFeelZonesTakeDamageAndExplode()
    {
        PlayerController player = Level(1);
        player.tag = "Untagged";
        ChaseTank tank = Play.Get<ChaseTank>("Enemy1");
        Play.Do("wait 1");
        // After 0.5 s the tank must be at least 0.5 units nearer this path point, and the track
        // texture offset must have scrolled.
        Vector3 end = tank.path.vectorPath[1];
        float distance = (end - tank.transform.position).magnitude;
        Material tracks = tank.TruckRenderers[0].material;
        float offset = tracks.mainTextureOffset.y;
        Play.Do("wait 0.5");
        Assert.True((end - tank.transform.position).magnitude < distance - 0.5f);
        Assert.NotEqual(offset, tracks.mainTextureOffset.y);

        // Near (-8, 0, 0) an effect zone sets friction to 4; at (-8, 0, 20) the effect is off and
        // friction is back to 1.
        tank.transform.position = new Vector3(-8, 0, 0);
        Play.Do("wait 0.02");
        Assert.True(tank.effector.OnEffectUse);
        Assert.Equal(4f, tank.effector.Friction);
        tank.transform.position = new Vector3(-8, 0, 20);
        Play.Do("wait 0.02");
        Assert.False(tank.effector.OnEffectUse);
        Assert.Equal(1f, tank.effector.Friction);

        // A hit behind the tank pushes it forward; the mode counts it.
        tank.rigid.velocity = Vector3.zero;
        // Velocity is cleared first so the dot product below measures only the push from a hit one
        // unit behind: more than 1 along forward.
        tank.Damage(1, tank.transform.position - tank.transform.forward, 5);
        Assert.Equal(1, GamemodeManager.CurrentGamemode.Hits);
        Assert.True(Vector3.Dot(tank.rigid.velocity, tank.transform.forward) > 1);
        // The player takes 2 from a hit in front: lives go 6 to 4 and its body gets no velocity,
        // unlike the enemy's.
        player.Damage(2, player.transform.position + Vector3.forward, 5);
        Assert.Equal(4f, (float)player.Lives);
        Assert.Equal(Vector3.zero, player.rigid.velocity);

        // Two more damage destroys Enemy1; the mode's destroyed count reaches 1 and the spawned
        // explosion is gone within 2 s.
        tank.Damage(2);
        Play.Do("wait 0.02");
        Assert.Null(Play.Find("Enemy1"));
        Assert.Equal(1, GamemodeManager.DestroyingObject);
        Assert.NotNull(Play.Find("Explosion(Clone)"));
        Play.Do("wait 2");
        Assert.Null(Play.Find("Explosion(Clone)"));
    }

    [Fact]
    public void ATapOutsideTheDeadZoneFiresTheOneShotWeapon()
    {
        PlayerController player = Level(1);
        WeaponManager weapon = player.Weapon;
        Transform barrel = weapon.trunks[0].MyTrunk;
        // The first reload fills five rounds within 1.2 s; a tap at (100, 100) fires nothing.
        Play.Do("wait 1.2");
        Assert.Equal(5, Rounds());
        Play.Do("tap 100 100");
        Assert.Equal(5, weapon.Ammo);

        Play.Do("tap Enemy1", "wait 0.1");
        Assert.Equal(4, weapon.Ammo);
        Assert.Equal(4, Rounds());
        Assert.Equal(1, GamemodeManager.CurrentGamemode.Hits);
        // The barrel recoils past -0.1 and is back at 0 within 0.6 s, and the turret has turned in
        // the horizontal plane toward the target.
        Assert.True(barrel.localPosition.z < -0.1f);
        Vector3 aim = Play.Find("Enemy1").transform.position - player.Turret.position;
        aim.y = 0;
        Assert.InRange((player.Turret.forward - aim.normalized).magnitude, 0, 0.1f);
        Play.Do("wait 0.6");
        Assert.Equal(0, barrel.localPosition.z, 3);

        // Four more shots, 0.6 s apart, spend the rest; at zero the weapon reloads all five within
        // 1 s.
        Play.Do("tap Enemy2", "wait 0.6", "tap Enemy2", "wait 0.6", "tap Turret1", "wait 0.6", "tap Turret1", "wait 0.1");
        Assert.Equal(0, weapon.Ammo);
        Assert.Equal(0, Rounds());
        Play.Do("wait 1");
        Assert.Equal(5, weapon.Ammo);
        Assert.Equal(5, Rounds());
    }

    [Fact]
    public void AMultiShotWeaponFiresWhileATouchIsDown()
    {
        PlayerController player = Level(1, 2);
        WeaponManager weapon = player.Weapon;
        Play.Do("wait 1.2");
        Assert.Equal(5, weapon.Ammo);
        // One tap and 0.5 s spend two of tank 2's five rounds.
        Play.Do("tap Enemy1", "wait 0.5");
        Assert.Equal(3, weapon.Ammo);

        Vector2 point = Commands.ScreenPoint(Play.Find("Enemy1"));
        Input.SetTouch(point, TouchPhase.Began);
        for (int i = 0; i < 30; i++)
        {
            // The input stub clears touches at each frame's end, so the touch is set again as
            // Stationary to stay held; 30 held frames spend the last three rounds.
            Host.Step();
            Input.SetTouch(point, TouchPhase.Stationary);
        }
        Assert.Equal(0, weapon.Ammo);
    }

    [Fact]
    public void TheChosenGunAloneFiresThePlayersShots()
    {
        PlayerController player = Level(1, 1);
        WeaponManager weapon = player.Weapon;
        GunBase gun1 = weapon.guns[0], gun2 = weapon.guns[1];
        // Clicking Gun2 while the menu is shut leaves both guns, and with both, one tap spends two
        // rounds, 5 to 3.
        Play.Do("wait 1.2", "click Gun2");
        Assert.Equal(2, weapon.guns.Count);
        Play.Do("tap Enemy1", "wait 0.6");
        Assert.Equal(3, weapon.Ammo);

        Play.Do("click Weapons");
        Assert.True(Play.Get<Image>("WeaponMenu").enabled);
        // Picking a slot hides the menu within 0.5 s and leaves only that gun in the list, so a
        // tap then spends one round.
        Play.Do("click Gun2", "wait 0.5");
        Assert.False(Play.Get<Image>("WeaponMenu").enabled);
        Assert.Equal(new[] { gun2 }, weapon.guns);
        Play.Do("tap Enemy1", "wait 0.1");
        Assert.Equal(2, weapon.Ammo);
        Play.Do("click Weapons", "wait 0.3", "click Gun1");
        Assert.Equal(new[] { gun1 }, weapon.guns);

        // The scout has one gun: the menu's second slot leaves it as it is and hides the menu.
        weapon = Level(1).Weapon;
        // The list is copied before the click so the comparison sees any change made to the live
        // list.
        GunBase[] guns = weapon.guns.ToArray();
        Play.Do("click Weapons", "wait 0.3", "click Gun2", "wait 0.5");
        Assert.Equal(guns, weapon.guns);
        Assert.False(Play.Get<Image>("WeaponMenu").enabled);
    }

    [Fact]
    public void TheCameraFollowsThePlayer()
    {
        PlayerController player = Level(1);
        Play.Do("wait 0.1");
        Transform rig = Play.Find("CameraRig").transform;
        // After 0.1 s the rig sits on the player, and it follows a teleport within one 0.02 s
        // step.
        Assert.Equal(player.transform.position, rig.position);
        player.transform.position = new Vector3(3, 0, 4);
        Play.Do("wait 0.02");
        Assert.Equal(player.transform.position, rig.position);
    }

    [Fact]
    public void PauseShowsAndHidesWithoutGoingInactive()
    {
        Level(1);
        Play.Do("click Pause", "wait 0.5");
        PauseMenu pause = Play.Get<PauseMenu>("PauseMenu");
        // The pause object stays active through open and close; the animator's Open flag is what
        // changes.
        Assert.True(pause.gameObject.activeSelf);
        Assert.True(pause.anim.GetBool("Open"));
        Play.Do("click Resume", "wait 0.5");
        Assert.False(pause.anim.GetBool("Open"));
        Assert.True(pause.gameObject.activeSelf);
    }
}
