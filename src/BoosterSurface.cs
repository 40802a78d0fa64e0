/*
 * Every physics step a bread body found through BreadBody.Find stays in the trigger, its
 * CircuitRacer gets Boost with forward scaled by BoostForce.
 */
using UnityEngine;

public class BoosterSurface : MonoBehaviour {

	public float BoostForce;

	void OnTriggerStay(Collider collider) {
		var body = BreadBody.Find(collider);
		var bread = body == null ? null : body.GetComponent<CircuitRacer>();
		if(bread != null) {
			bread.Boost(this.transform.forward * BoostForce);
		}
	}
}
