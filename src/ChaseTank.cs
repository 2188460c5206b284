/*
 * Runs an AI tank as a state machine over the shared fields _state, _target, path and
 * _lastVisibleEnemyPos. With no target, OnUpdate periodically starts the FindNewTarget coroutine
 * and wanders along random paths. A visible target switches the tank to Shooting; a lost one
 * starts a timed chase to where it was last seen. FixedUpdate watches for a stuck tank, either
 * targeting "trash" just ahead or dropping the path so a new one is built. Kill reports blue-team
 * deaths to the gamemode and destroys the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChaseTank : Vehicle
{
	protected override void Start()
	{
		base.Start();
		this.myColl = this.tr.GetComponent<Collider>();
		// Only movable tanks in a destroy-base game start by driving out of their base.
		if (GamemodeManager.CurrentGamemode is GamemodeDestroyBase && this.canMove)
		{
			this._state = ChaseTankState.SpawningFromBase;
		}
		// Adds a per-tank random offset in [-0.5, 0.5] to the chase time limit.
		this.MaxChasingTime += UnityEngine.Random.Range(-0.5f, 0.5f);
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (this.canMove && this.path != null)
		{
			// This is the squared displacement since the last physics step. Under 0.0003 means it
			// moved less than about 0.017 units.
			this.deltaPos = Vector3.SqrMagnitude(this.tr.position - this.OldPos);
			this.OldPos = this.tr.position;
			if (this.deltaPos < 0.0003 && this._target == null)
			{
				Ray ray = new Ray(this.myColl.bounds.center, this.tr.forward);
				RaycastHit raycastHit;
				// Casts a sphere of radius 1 up to 2 units ahead from the collider's centre, so an
				// obstacle tagged "trash" becomes the target.
				if (Physics.SphereCast(ray, 1f, out raycastHit, 2f) && raycastHit.collider.tag == "trash")
				{
					this._target = raycastHit.transform;
				}
				else
				{
					this._timeAtZeroPos += Time.deltaTime;
					// In FixedUpdate Time.deltaTime is the fixed step, so this counts stuck
					// seconds. Clearing path lets the wandering branch build a fresh random route.
					if (this._timeAtZeroPos >= this.timeZeroPos)
					{
						this._timeAtZeroPos = 0f;
						this.path = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Collects every object carrying the enemy tag, opposite to SelectedTeam, and keeps those
	/// reachable by a ray within LookDistance. Of those, it targets the one nearest by squared
	/// distance.
	/// </summary>
	private System.Collections.IEnumerator FindNewTarget()
	{
		this._targets = GameObject.FindGameObjectsWithTag((this.SelectedTeam == Team.Blue) ? "red" : "blue");
		// Waits one frame before testing the list, so entries may have been destroyed in between;
		// hence the null checks below.
		yield return null;
		if (this._targets.Length > 0)
		{
			this.visibleTargets.Clear();
			for (int i = 0; i < this._targets.Length; i++)
			{
				if (!(this._targets[i] == null) && !(this._targets[i].GetComponent<Collider>() == null))
				{
					Ray ray = new Ray(this.myColl.bounds.center, this._targets[i].GetComponent<Collider>().bounds.center - this.myColl.bounds.center);
					RaycastHit raycastHit;
					if (this._targets[i] != null && Physics.Raycast(ray, out raycastHit, this.LookDistance))
					{
						string tag;
						if (this.SelectedTeam == Team.Blue)
						{
							tag = "red";
						}
						else
						{
							tag = "blue";
						}
						// The ray's first hit only needs the enemy tag, which means walls block
						// sight. The object hit need not be this same candidate.
						if (raycastHit.collider.gameObject.CompareTag(tag))
						{
							this.visibleTargets.Add(this._targets[i]);
						}
					}
				}
			}
			if (this.visibleTargets.Count > 0)
			{
				int minID = 0;
				float minValue = float.PositiveInfinity;
				for (int j = 0; j < this.visibleTargets.Count; j++)
				{
					float sqrDistance = Vector3.SqrMagnitude(this.visibleTargets[j].transform.position - base.transform.position);
					if (sqrDistance < minValue)
					{
						minID = j;
						minValue = sqrDistance;
					}
				}
				this._target = this.visibleTargets[minID].transform;
			}
		}
		// Cleared on every exit, so OnUpdate can start the next search after repathRate seconds.
		this._isLooking = false;
		yield break;
	}
	/// <summary>
	/// Reports sight of the target and records where it was seen as a side effect.
	/// </summary>
	private bool EnemyInSight(Transform enemy)
	{
		// Trash targets count as always visible.
		if (enemy.gameObject.tag == "trash")
		{
			this._lastVisibleEnemyPos = enemy.position;
			return true;
		}
		RaycastHit raycastHit;
		// Casts from the transform's position, not from the collider centre, with a fixed 200-unit
		// range. It stores the hit point as the aim position.
		if (Physics.Raycast(base.transform.position, enemy.GetComponent<Collider>().bounds.center - base.transform.position, out raycastHit, 200f))
		{
			string tag;
			if (this.SelectedTeam == Team.Blue)
			{
				tag = "red";
			}
			else
			{
				tag = "blue";
			}
			if (raycastHit.collider.gameObject.CompareTag(tag))
			{
				this._lastVisibleEnemyPos = raycastHit.point;
				return true;
			}
		}
		return false;
	}

	protected override void OnUpdate()
	{
		// SpawningFromBase skips every decision. Nothing in this class moves the tank out of that
		// state, so it keeps driving forward.
		if (this._state != ChaseTankState.SpawningFromBase)
		{
			if (this._target == null)
			{
				// Starting a search forces Wandering. That also ends any chase that is still
				// running.
				if (!this._isLooking && Time.time > this._lastSearchTime + this.repathRate)
				{
					this._state = ChaseTankState.Wandering;
					this._isLooking = true;
					this._lastSearchTime = Time.time;
					base.StartCoroutine(this.FindNewTarget());
				}
				// A random path is requested only when none exists and ScanDelay seconds have
				// passed since the last one.
				if (this.canMove && this._state == ChaseTankState.Wandering && this.path == null && Time.time - this._lastScanPath > this.ScanDelay)
				{
					this._lastScanPath = Time.time;
					this.path = RandomPath.Construct(this.tr.position, this.searchLength, null);
					this.seeker.StartPath(this.path, null, -1);
				}
			}
			else if (this.EnemyInSight(this._target))
			{
				this._state = ChaseTankState.Shooting;
				// Keeps the target's transform position as the fallback that a later chase heads
				// for.
				this._previousVisibleEnemyPos = this._target.position;
				this.path = null;
			}
			else if (!this.I_Turret)
			{
				this._state = ChaseTankState.Chasing;
				this.path = null;
				// Vector3.zero is the marker for "never seen". Without a remembered position, the
				// tank wanders instead of chasing.
				if (this._previousVisibleEnemyPos != Vector3.zero)
				{
					this._lastVisibleEnemyPos = this._previousVisibleEnemyPos;
				}
				else
				{
					this._state = ChaseTankState.Wandering;
				}
				// The target is dropped at once, so the next update takes the no-target branch and
				// may start a new search.
				this._target = null;
			}
			else
			{
				this._state = ChaseTankState.Wandering;
				this._target = null;
			}
		}
		switch (this._state)
		{
		case ChaseTankState.Wandering:
			this._chasingTime = 0f;
			if (this.TurretObject != null)
			{
				Vector3 localEulerAngles = this.TurretObject.transform.localEulerAngles;
				// The turret sweeps toward a yaw of sin(time)·30, within ±30 degrees, turning at
				// most 30 degrees per second.
				float swingAngle = Mathf.Sin(Time.time) * 30f;
				localEulerAngles.y = Mathf.MoveTowardsAngle(localEulerAngles.y, swingAngle, 30f * Time.deltaTime);
				this.TurretObject.transform.localEulerAngles = localEulerAngles;
			}
			break;
		case ChaseTankState.Shooting:
		{
			this._chasingTime = 0f;
			// The path to the last seen position is rebuilt when missing or after getNewPathTime
			// seconds.
			if (this.canMove && (this.path == null || Time.time > this._pathUpdateTime + this.getNewPathTime))
			{
				this._pathUpdateTime = Time.time;
				this.path = ABPath.Construct(this.tr.position, this._lastVisibleEnemyPos, null);
				this.seeker.StartPath(this.path, null, -1);
			}
			if (this.Weapon != null && this.Weapon.enabled)
			{
				this.Weapon.Shoot(this._lastVisibleEnemyPos, true);
			}
			if (this.TurretObject != null)
			{
				Quaternion rotation = Quaternion.LookRotation(this._lastVisibleEnemyPos - this.TurretObject.transform.position);
				Vector3 eulerAngles = rotation.eulerAngles;
				// Pitch and roll are zeroed so the turret turns only around its vertical axis.
				// Each update covers 30% of the remaining rotation.
				eulerAngles.x = 0f;
				eulerAngles.z = 0f;
				rotation = Quaternion.Euler(eulerAngles);
				this.TurretObject.transform.rotation = Quaternion.Lerp(this.TurretObject.transform.rotation, rotation, 0.3f);
			}
			break;
		}
		case ChaseTankState.Chasing:
			if (this.I_Turret)
			{
				this._state = ChaseTankState.Wandering;
			}
			else
			{
				// A chase lasts MaxChasingTime seconds before the tank gives up and wanders.
				this._chasingTime += Time.deltaTime;
				if (this._chasingTime > this.MaxChasingTime)
				{
					this._state = ChaseTankState.Wandering;
				}
				if (this.canMove && this.path == null)
				{
					this.path = ABPath.Construct(this.tr.position, this._lastVisibleEnemyPos, null);
					this.seeker.StartPath(this.path, null, -1);
				}
				if (this.TurretObject != null)
				{
					Quaternion rotation2 = Quaternion.LookRotation(this._lastVisibleEnemyPos - this.TurretObject.transform.position);
					Vector3 eulerAngles2 = rotation2.eulerAngles;
					eulerAngles2.x = 0f;
					eulerAngles2.z = 0f;
					rotation2 = Quaternion.Euler(eulerAngles2);
					this.TurretObject.transform.rotation = Quaternion.Lerp(this.TurretObject.transform.rotation, rotation2, 0.3f);
				}
			}
			break;
		case ChaseTankState.SpawningFromBase:
			if (this.canMove)
			{
				// The tank drives straight ahead at a third of its speed while leaving the base.
				this.tr.position += this.tr.forward * this.speed / 3f * Time.deltaTime;
			}
			break;
		}
	}

	public override void Kill()
	{
		base.Kill();
		// Only blue-team tanks are reported, and only when the singleton is a GamemodeManager; the
		// turret flag goes with the report.
		if (this.SelectedTeam == Team.Blue && GamemodeManagerBase.Singleton as GamemodeManager)
		{
			(GamemodeManagerBase.Singleton as GamemodeManager).GetCurrentGamemode().EnemyKilled(this.I_Turret);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// The aim point shared by the Shooting and Chasing states.
	/// </summary>
	private Vector3 _lastVisibleEnemyPos = Vector3.zero;

	/// <summary>
	/// The target's last position while visible; the chase falls back to it.
	/// </summary>
	private Vector3 _previousVisibleEnemyPos = Vector3.zero;

	private float _shootAttemptDelay = 0.1f;

	public bool I_Turret;

	[Header("Shooting settings")]
	public GameObject TurretObject;

	public float getNewPathTime;

	private float _lastShoot;

	/// <summary>
	/// Public, so other components can read or change the current state.
	/// </summary>
	public ChaseTankState _state;

	private bool _isLooking;

	public Transform _target;

	/// <summary>
	/// Private and unserialized; Start is the only code shown that sets it.
	/// </summary>
	private float MaxChasingTime;

	private float _chasingTime;

	private float _lastSearchTime;

	private float _pathUpdateTime;

	private float _lastScanPath;

	public float ScanDelay = 0.1f;

	public GameObject[] _targets;

	/// <summary>
	/// Passed to RandomPath.Construct as the length of each wandering route.
	/// </summary>
	[Range(20000f, 200000f)]
	public int searchLength = 30000;

	private Collider myColl;

	private List<GameObject> visibleTargets = new List<GameObject>();
}
