/*
 * Fires a vehicle's guns from a magazine of Ammo shots and refills it after Reloading seconds. On
 * each physics step it moves the barrels along their twin animations. When Click is set, it asks
 * onFire whether to shoot, then lets each gun try, spending one round per shot and mirroring the
 * count on the ammo view for the player. Click comes from Shoot, or in multiShot mode from
 * touches, with the aim taken from a raycast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    public enum TypeShoot { oneShot, multiShot }

    private Vehicle vehicle;
    public TypeShoot typeShoot = TypeShoot.oneShot;
    public bool Click = false;

    public Stats StateGuns;

    Vector3 to;
    bool use;

    public int AmmoMax = 1;
    public int Ammo = 1;
    public bool ReloadingTime = true;
    public float Reloading = 1f;

    int TouchFireId;
    bool TouchFound;

    public bool isPlayer = false;

    [System.Serializable]
    public class trunk
    {
        public Twin.TwinObject TwinTrunk;
        public Transform MyTrunk;
        public float Force;
    }

    public float factorSpeed = 1f;
    public float factorDamage = 1f;

    public List<GunBase> guns = new List<GunBase>();
    public List<trunk> trunks = new List<trunk>();

    int indexTrunks = 0;

    public struct Stats
    {
        public bool Init;
        public float damage;
        public float speed;
        public bool isRicochet;
        public bool isShards;
    }

    /// <summary>
    /// Получаем урон и скорость всех пушек
    /// </summary>
    public void GetStateGuns()
    {
        // Damage is the sum over the child guns times factorDamage, while speed is their average
        // times factorSpeed. For example, speeds 10 and 20 with factorSpeed 1 give 15. With no
        // guns, Stats stays zeroed and Init stays false.
        int count = 0;
        StateGuns = new Stats();
        foreach (GunBase g in transform.GetComponentsInChildren<GunBase>())
        {
            StateGuns.damage += g.Damage;
            StateGuns.speed += g.Speed;
            if (g.IsRicochet)
                StateGuns.isRicochet = true;
            if (g.IsShards)
                StateGuns.isShards = true;
            count++;
        }
        if (count == 0)
            return;

        StateGuns.damage *= factorDamage;
        StateGuns.speed *= factorSpeed / count;
        StateGuns.Init = true;
    }

    /// <summary>
    /// Ход дула
    /// </summary>
    public void TrunkEffect()
    {
        if (trunks.Count == 0)
            return;

        // indexTrunks wraps to 0, so the barrels recoil in turn. Each recoil runs from the
        // barrel's local position back Force units along the parent's z axis.
        if (trunks.Count <= indexTrunks)
            indexTrunks = 0;

        trunks[indexTrunks].TwinTrunk.Enable(trunks[indexTrunks].MyTrunk.localPosition, trunks[indexTrunks].MyTrunk.localPosition - Vector3.forward * trunks[indexTrunks].Force);

        indexTrunks++;
    }

    IEnumerator ReloadingTimeStart()
    {
        // ReloadingTime stays true for the whole wait, and onFire refuses to fire while it is set.
        // Click is cleared so that a pending command does not fire the moment the reload ends.
        ReloadingTime = true;
        yield return new WaitForSeconds(Reloading);
        Click = false;
        Ammo = AmmoMax;
        if (isPlayer)
            InputManager.i.ammoView.Set(Ammo);
        ReloadingTime = false;
    }

    void Awake()
    {
        // Start reads this flag, so only code that sets isPlayer after Awake and before Start gets
        // the ammo view configured.
        isPlayer = false;
    }

    void Start()
    {
        Ammo = AmmoMax;
        GetStateGuns();
        vehicle = GetComponentInParent<Vehicle>();
        if (isPlayer)
        {
            var ammoView = InputManager.i.ammoView;
            float width = ammoView.minWidth;
            float height = ammoView.minHeight;
            float space = ammoView.spacing;
            // Magazines over ten shots use icons and spacing at 70% size; for example, 40 by 40
            // becomes 28 by 28.
            if (AmmoMax > 10)
            {
                width *= 0.7f;
                height *= 0.7f;
                space *= 0.7f;
            }
            InputManager.i.ammoView.SetLayoutParams(height, width, space);
            InputManager.i.ammoView.Init(AmmoMax);
        }
        // Reloading starts at once, so the first shot can come only after Reloading seconds.
        StartCoroutine(ReloadingTimeStart());
    }

    void OnClick()
    {
        // Click follows whether any finger is down. Lifting all fingers also forgets the tracked
        // fire touch.
        Click = Input.touches.Length > 0;
        if (!Click)
        {
            TouchFound = false;
        }
    }

    Vector2 positionTouchFire
    {
        get
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.fingerId == TouchFireId)
                    return touch.position;
            }
            // When the tracked finger is gone, TouchFound is cleared and the zero position is
            // returned.
            TouchFound = false;
            return Vector3.zero;
        }
    }

    bool onFire()
    {
        if (ReloadingTime)
            return false;

        // The coroutine runs up to its first yield now, so ReloadingTime is set at once. This call
        // may still return true, but FixedUpdate fires no gun while Ammo is 0.
        if (Ammo <= 0)
            StartCoroutine(ReloadingTimeStart());

        // oneShot fires once per Click and keeps the target that Shoot set.
        if (typeShoot == TypeShoot.oneShot)
        {
            Click = false;
            return true;
        }

        Ray ray;
        RaycastHit hit;

        // A tracked touch keeps aiming wherever it now points, as long as its ray hits a collider.
        if (TouchFound)
        {
            ray = Camera.main.ScreenPointToRay(positionTouchFire);
            if (Physics.Raycast(ray, out hit))
            {
                to = hit.point;
                return true;
            }
        }

        // Otherwise, only a touch in its first frame that lies outside the dead zone and whose ray
        // hits something becomes the tracked fire touch.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase != TouchPhase.Began)
                continue;

            if (!InputManager.i.DeadZone.Contains(touch.position))
            {
                ray = Camera.main.ScreenPointToRay(touch.position);
                if (Physics.Raycast(ray, out hit))
                {
                    TouchFireId = touch.fingerId;
                    to = hit.point;
                    TouchFound = true;
                    return true;
                }
            }
        }
        TouchFound = false;
        return false;
    }

    public void Shoot(Vector3 to, bool use)
    {
        this.to = to;
        this.use = use;
        Click = true;
    }

    void FixedUpdate()
    {
        // Read before firing, so that a touch's first frame, the only one where it has Began, can
        // start the fire.
        if (typeShoot == TypeShoot.multiShot)
            OnClick();

        if (trunks.Count != 0)
        {
            foreach (trunk item in trunks)
            {
                if (item.TwinTrunk.active)
                {
                    item.MyTrunk.localPosition = item.TwinTrunk.getPos();
                }
            }
        }

        if (Click)
        {
            if (onFire())
            {
                // The player's turret turns toward the target on the horizontal plane, since pitch
                // and roll are zeroed. Quaternion.Lerp clamps 100 to 1, so the turret snaps at
                // once.
                if (isPlayer)
                {
                    Quaternion rot = Quaternion.LookRotation(to - GamemodeManager.Player.Turret.position);
                    Vector3 v_rot = rot.eulerAngles;
                    v_rot.x = 0f;
                    v_rot.z = 0f;
                    GamemodeManager.Player.lastClickDirection = Quaternion.Euler(v_rot);
                    GamemodeManager.Player.Turret.rotation = Quaternion.Lerp(GamemodeManager.Player.Turret.rotation,
                        GamemodeManager.Player.lastClickDirection, 100);
                }

                foreach (GunBase g in guns)
                {
                    if (g != null)
                    {
                        // Ammo is checked per gun, so a volley spends one round for each gun that
                        // reports a shot and stops when the ammo reaches zero.
                        if (Ammo > 0 && g.Shoot(to, use, this))
                        {
                            Ammo--;
                            if (isPlayer)
                                InputManager.i.ammoView.Set(Ammo);
                        }
                    }
                }
            }
        }
        else if(Ammo == 0 && !ReloadingTime)
        {
            StartCoroutine(ReloadingTimeStart());
        }
    }
}
