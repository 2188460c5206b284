/*
 * Drives a pathfinding vehicle whose destinations come from parant. OnEnable resets the AIPath
 * tuning and starts a one-second delay, and nothing moves until it ends. FixedUpdate asks parant
 * for a new path when needed and scrolls the track textures faster the farther the end is. It
 * drops the current path near the end, which triggers the next request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

[RequireComponent(typeof(Seeker))]
public class MoveObject : AIPath {
	[Range(10, 200000)]
	public int searchLength = 1000;
	float time;


	public List<Material> TruckRenderers = new List<Material>();
	public float TruckSpeedModifier = 1;
	public ABPath nextPath;
	public bool pathGenerate;
	public bool pathDone;
	public bool nextPathGenerate;
	public bool GetNewPath;

	[Header("Turret settings")]
	public Transform turret;
	public float timeFire;
	float lastFire;
	public Transform projectile;
	public Transform FireStart;
	public Renderer render;


	public bool start;
	public LevelDrawlerThreeD parant;
	public Transform objl;
	public float newPathTime = 10;


	public void Complete(Path p)
	{
	}
	/// <summary>
	/// Overwrites the inspector values on every enable; newPathTime becomes 60 seconds here.
	/// </summary>
	public void OnEnable(){
		base.OnEnable();
		slowdownDistance = 1;
		pickNextWaypointDist = 3;
		forwardLook = 8;
		endReachedDistance = 0.2f;
		newPathTime = 60;
		searchLength = 4427;
		nextPath = null;
		GetNewPath = true;
		// Sets start after one second; Update and FixedUpdate do nothing before then.
		StartCoroutine(pauseStart());
	}

	public void Setup()
	{
		// Appends, without clearing, every material whose name contains "truck".
		MeshRenderer[] rends = this.GetComponentsInChildren<MeshRenderer> ();
		foreach (MeshRenderer rend in rends) {
			foreach (Material material in rend.materials) {
				if (material != null && material.name.Contains("truck"))
					TruckRenderers.Add (material);
			}
		}
	}
	IEnumerator pauseStart(){
		yield return new WaitForSeconds (1);
		start = true;
	}

	bool gettingPath;
	/// <summary>
	/// Ends the pending request. It builds a path from the current position to the last node of the
	/// given path and hands it to the seeker.
	/// </summary>
	public void GetNextPath(Path path){
		gettingPath = false;

		nextPath = ABPath.Construct (transform.position, (Vector3)path.path[path.path.Count - 1].position);

		seeker.StartPath (nextPath);
	}
	/// <summary>
	/// Scrolls each material's offset in v by force × TruckSpeedModifier × fixed step. Wrapping
	/// above 10 keeps the value bounded. Example: sqDist 100, modifier 1, step 0.02 adds 2 per
	/// step.
	/// </summary>
	protected void MoveEffect(float force){
		if (TruckRenderers == null)
			return;
		foreach (Material mat in TruckRenderers) {
			Vector2 uv = mat.mainTextureOffset;
			if (uv.y > 10)
				uv.y -= 10;
			uv.y += force * TruckSpeedModifier * Time.fixedDeltaTime;
			mat.mainTextureOffset = uv;
		}
	}
	public void FixedUpdate(){
		if (!start)
			return;
		// A new path is requested when there is none, when one was asked for, or after newPathTime
		// seconds; gettingPath stops duplicate requests until GetNextPath runs.
		if ((nextPath == null || GetNewPath || time > newPathTime) && !gettingPath) {
			gettingPath = true;
			GetNewPath = false;
			time = 0;
			parant.NeedNewPath ();
		}

		if (nextPath != null) {
			if (seeker.GetCurrentPath () == null)
				return;
			List<Vector3> lp = seeker.GetCurrentPath ().vectorPath;
			if (lp.Count == 0)
				return;
			float sqDist = Vector3.SqrMagnitude (lp[lp.Count - 1] - transform.position);
			MoveEffect (sqDist);
			// The current path counts as done within about 3.32 units (squared distance 11). The
			// next FixedUpdate then requests another.
			if (sqDist <= 11f) {
				nextPath = null;
			}
		}
		// A vehicle that falls below y = -5 is put back at y = 4, keeping x and z.
		if (transform.position.y < -5) {
			transform.position = new Vector3 (transform.position.x, 4, transform.position.z);
		}
	}
	protected void Update(){
		// Base AIPath movement is also held back until the start delay ends.
		if (!start)
			return;


		base.Update ();
		time += Time.deltaTime;
		nextPathGenerate = (nextPath != null);
	}
	public void Start(){
		base.Start ();
		nextPath = null;
	}
}
