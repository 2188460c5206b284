/*
 * Uses a trigger volume to tell vehicles when they enter or leave an effect zone. Only colliders
 * tagged "red" or "blue" are considered. Each of them reports to the Vehicle on the collider's own
 * GameObject.
 */
using UnityEngine;

[RequireComponent (typeof(EffectZone))]
[RequireComponent (typeof(BoxCollider))]
public class PhisicsZones : MonoBehaviour {
	/// <summary>
	/// The required EffectZone is added automatically, but this reference still has to be assigned.
	/// </summary>
	public EffectZone Effect;

	public void OnTriggerEnter(Collider coll)
	{
		if (coll.tag == "red" || coll.tag == "blue") {
		// Looks only on the collider's own object, so a Vehicle on a parent is not found.
		var vehicle = coll.transform.GetComponent<Vehicle> ();
			if (vehicle != null) { 
				vehicle.OnEnterZone (this.Effect);
			}
		}
	}

	public void OnTriggerExit(Collider coll)
	{
		if (coll.tag == "red" || coll.tag == "blue") {
		var vehicle = coll.transform.GetComponent<Vehicle> ();
			if (vehicle != null) { 
				vehicle.OnExitZone (this.Effect);
			}
		}
	}
}
