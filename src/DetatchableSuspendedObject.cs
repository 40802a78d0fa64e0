/*
 * Its first collision frees the suspended group: each object enumerated under the parent that has
 * a rigidbody turns dynamic and gets an impulse, then this object unparents.
 */
using UnityEngine;

public class DetatchableSuspendedObject : MonoBehaviour {

	public bool Detatched;

	void OnCollisionEnter(Collision collision) {
		if(Detatched) { return; }
		// Set before freeing so later collisions, including ones from the freed pieces, return
		// early.
		Detatched = true;

		gameObject.transform.parent.EnumerateChildren ((GameObject o) => {
			var rigidbody = o.GetComponent<Rigidbody>();
			if(rigidbody != null) {
				rigidbody.isKinematic = false;

				var velocity = collision.relativeVelocity;
				if(velocity.y > 0) {
					velocity.y = 0;
				}

				rigidbody.AddForce(velocity * 0.8f, ForceMode.Impulse);
			}
		}, true);

		
		transform.parent = null;
	}
	
}
