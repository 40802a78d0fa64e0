/*
 * Raises OnStick with itself and the other surface on entry and every stay step while it overlaps
 * a StickySurface on the StickySurface layer within MaxAngle.
 */
using UnityEngine;

public class StickySurface : MonoBehaviour {

	public float MaxAngle = 90;

	public event System.Action<StickySurface, StickySurface> OnStick;

	void OnTriggerEnter(Collider other) {		
		OnTriggerStay(other);
	}

	void OnTriggerStay(Collider other) {
		if(other.gameObject.layer != LayerMask.NameToLayer("StickySurface")) {
			return;
		}

		var otherSurface = other.gameObject.GetComponent<StickySurface>();
		if(otherSurface == null) { return; }

		// Opposed faces give 0 degrees, so the default 90 rejects only faces tilted more than 90
		// degrees from opposed.
		var angle = Vector3.Angle(transform.up, -otherSurface.transform.up);
		if(angle > this.MaxAngle) { return; }

		if(OnStick != null) {
			OnStick.Invoke(this, otherSurface);
		}
	}
}
