/*
 * Drives a pathfinding tank body that pushes its Rigidbody along the current path on each physics
 * step. The push is scaled or smoothed by the EffectZone the tank stands in, and the track
 * textures scroll in step with it. The class also tracks hit points. Damage subtracts from the
 * current lives and reports hits to the running game mode by team. At zero it calls Kill, which
 * spawns an explosion that destroys itself after two seconds. Respawn, called from both Awake and
 * OnEnable, refills the lives from Lives.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(EffectZone))]
[RequireComponent(typeof(BoxCollider))]
public class Vehicle : AIPath, IKillable, IRespawnable
{
    [HideInInspector] public bool dontDestroy = false;
    protected ObscuredFloat _currentLives;
    public ObscuredFloat Lives = 3;

    [HideInInspector] public WeaponManager Weapon;
    [HideInInspector] public BoxCollider box;

    public GameObject ExplosionPrefab;
    [Range(1f, 50f)] public float LookDistance = 20f;

    public EffectZone effector;
    public Transform Turret;

    public Team SelectedTeam = Team.Red;

    protected Vector3 oldDir = Vector3.zero;
    public float TruckSpeedModifier = 1f;
    public float deltaPos = 0f;
    protected float _timeAtZeroPos;
    protected float _acceleration;
    public float ForceAcceleration = 0f;
    public float ForceBraking = 0f;

    protected bool _isAlive = true;
    protected Vector3 OldPos = Vector3.zero;
    public float timeZeroPos = 0.5f;

    public List<MeshRenderer> TruckRenderers;

    #region zone
    public void OnEnterZone(EffectZone zoneEffect)
    {
        effector.Create(zoneEffect);
        effector.SetFriction(false);
    }
    public void OnExitZone(EffectZone zoneEffect)
    {
        effector.ExitZone();
    }
    #endregion
    protected override void Awake()
    {
        base.Awake();

        Respawn();

        // When no EffectZone is assigned in the inspector, a new one is added and created with no
        // zone.
        if (effector == null)
        {
            effector = gameObject.AddComponent<EffectZone>();
            effector.Create(null);
        }

        box = tr.GetComponent<BoxCollider>();
        Weapon = GetComponentInChildren<WeaponManager>();
        // Renderers whose material name contains "truck" get their textures scrolled in
        // MoveEffect. Reading .material gives each renderer its own material instance, so the
        // offsets change per renderer.
        foreach (var item in GetComponentsInChildren<MeshRenderer>())
        {
            if (item.material.name.Contains("truck"))
            {
                TruckRenderers.Add(item);
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        // Snaps the vehicle to the ground's height at start, keeping its x and z.
        tr.position = new Vector3(tr.position.x, GamemodeManagerBase.Ground.position.y, tr.position.z);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Respawn();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        StopAllCoroutines();
    }

    public virtual void MoveUpdate()
    {
        // effector.Move mirrors whether the body is pushed this step. It is false when the vehicle
        // cannot move, and also false when there is no path.
        effector.Move = canMove;

        if (!canMove)
            return;

        effector.Move = path != null;
        if (effector.Move)
        {
            List<Vector3> v_path = seeker.GetCurrentPath().vectorPath;

            if (v_path.Count == 0)
                return;

            float sqrDistanceToLastPathPoint = (v_path[v_path.Count - 1] - transform.position).sqrMagnitude;

            // Within about 2.83 units (the square root of 8) of the last path point, the path is
            // dropped so the next step stops pushing. This step still applies its force.
            if (sqrDistanceToLastPathPoint <= 8f)
            {
                path = null;
            }
        }
        else
        {
            return;
        }

        Vector3 direction = CalculateVelocity(GetFeetPosition());
        _acceleration = 1;

        // Inside an effect zone, the direction is adjusted before it is stored in oldDir, so the
        // next step blends from the adjusted force.
        if (effector.OnEffectUse)
        {
            direction = AddEffectPhysics(direction);
        }

        oldDir = direction;
        RotateTowards(targetDirection);
        MoveEffect(direction);
        rigid.AddForce(direction);
    }

    protected void MoveEffect(Vector3 force)
    {
        foreach (var item in TruckRenderers)
        {
            var offset = item.material.mainTextureOffset;
            // Subtracting 10 once y passes 10 keeps the offset bounded. The scroll grows with the
            // force's length; for example, a force of length 50, a modifier of 1 and a 0.02 s step
            // add 1 per step.
            if (offset.y > 10)
            {
                offset.y -= 10;
            }
            offset.y += force.magnitude * TruckSpeedModifier * Time.fixedDeltaTime;
            item.material.mainTextureOffset = offset;
        }
    }
    public override void Update()
    {
        if (!_isAlive)
            return;
        OnUpdate();
    }

    protected virtual void FixedUpdate()
    {
        MoveUpdate();
    }

    protected Vector3 AddEffectPhysics(Vector3 dir)
    {
        // Friction above 1 blends from last step's direction by deltaTime/Friction; for example,
        // Friction 5 at 0.02 s moves 0.4% of the way. At 1 or below the direction is scaled, so
        // 0.5 halves it.
        if (effector.Friction > 1)
        {
            dir = Vector3.Lerp(oldDir, dir, Time.deltaTime / effector.Friction);
        }
        else
            dir *= effector.Friction;

        return dir;
    }

    public virtual void Damage(float damage)
    {
        if (!_isAlive)
            return;

        // This runs only under a GamemodeManager. Damage to a blue-team vehicle counts as a hit,
        // and damage to a red-team vehicle adds to the lost HP.
        if (GamemodeManagerBase.Singleton as GamemodeManager)
        {
            if (SelectedTeam == Team.Blue)
                (GamemodeManagerBase.Singleton as GamemodeManager).GetCurrentGamemode().AddHit();

            if (SelectedTeam == Team.Red)
            {
                (GamemodeManagerBase.Singleton as GamemodeManager).GetCurrentGamemode().AddLostHp(damage);
            }
        }

        _currentLives -= damage;
        // Lives clamp at zero before Kill runs.
        if (_currentLives <= 0)
        {
            _currentLives = 0;
            Kill();
        }
    }

    public void Damage(float damage, Vector3 position, float knockback)
    {
        Damage(damage);

        // The push points away from the hit position and scales with the raw distance, so farther
        // hits push harder. PlayerController instances get no push.
        if (!(this is PlayerController))
            rigid.AddForce((tr.position - position) * knockback, ForceMode.Impulse);
    }

    public virtual void Kill()
    {
        // PlayerController instances return here, so this base method neither clears _isAlive nor
        // spawns an explosion for them.
        if (this is PlayerController)
            return;

        _isAlive = false;
        GameObject explosion = Instantiate(ExplosionPrefab, tr.position, tr.rotation);
        explosion.AddComponent<DestroyByTime>().TimeToDestroy = 2.0f;
    }
    public virtual void Respawn()
    {
        // Because OnEnable calls this too, the vehicle starts each enable with full Lives and
        // alive.
        _currentLives = Lives;
        _isAlive = true;
    }

    protected virtual void OnUpdate() { }
}
