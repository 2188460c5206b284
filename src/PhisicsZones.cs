using UnityEngine;

[RequireComponent (typeof(EffectZone))]
[RequireComponent (typeof(BoxCollider))]
public class PhisicsZones : MonoBehaviour {
	public EffectZone Effect;

	public void OnTriggerEnter(Collider coll)
	{
		// Only team-tagged colliders are checked, which avoids a component lookup for every other
		// collider.
		if (coll.tag == "red" || coll.tag == "blue") {
		var vh = coll.transform.GetComponent<Vehicle> ();
			if (vh != null) { 
				coll.transform.GetComponent<Vehicle> ().OnEnterZone (this.Effect);
			}
		}
	}

	public void OnTriggerExit(Collider coll)
	{
		if (coll.tag == "red" || coll.tag == "blue") {
		var vh = coll.transform.GetComponent<Vehicle> ();
			if (vh != null) { 
				coll.transform.GetComponent<Vehicle> ().OnExitZone (this.Effect);
			}
		}
	}
}
