/*
 * Every physics step a body stays in this trigger and its rigidbody holds a CircuitRacer, calls
 * Boost with the pad's forward axis scaled by BoostForce.
 */
using UnityEngine;

public class BoosterPad : MonoBehaviour {

	public float BoostForce;

	void OnTriggerStay(Collider collider) {
		var bread = collider.attachedRigidbody == null ? null : collider.attachedRigidbody.GetComponent<CircuitRacer>();
		if(bread != null) {
			bread.Boost(this.transform.forward * BoostForce);
		}
	}
}
