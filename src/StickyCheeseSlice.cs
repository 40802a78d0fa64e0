/*
 * Fixes a cheese slice onto a surface once one of its sticky surfaces meets another: physics is
 * stripped from the slice and its children, the slice is placed on the other surface's plane
 * facing along it, parented beside that surface, and collected.
 */
using Gameplay;
using ZenriVik;
using UnityEngine;

public class StickyCheeseSlice : Collectable {

		public Vector3 Offset = new Vector3(180, 0, 0);

	    void Awake() {
			foreach(var surface in GetComponentsInChildren<StickySurface>()) {
				surface.OnStick += OnStickToSurface;
			}
		}

	    void OnStickToSurface(StickySurface stickySurface, StickySurface otherStickySurface) {
			// Stick events repeat every physics step while overlapping, so this guard keeps the
			// move from running again.
			if(Collected) { return; }
			foreach(var partSystem in GetComponentsInChildren<ParticleSystem>()) {
				partSystem.enableEmission = false;
			}

			var rigidBody = GetComponent<Rigidbody>();
			rigidBody.isKinematic = true;
			rigidBody.useGravity = false;
			Destroy(rigidBody);

			// Zeroes the slice's height in the other surface's local space: local (0.2, 0.5, 1)
			// becomes (0.2, 0, 1) on its local y = 0 plane.
			var slicePos = otherStickySurface.transform.InverseTransformPoint(transform.position);
			slicePos.y = 0;
			slicePos = otherStickySurface.transform.TransformPoint(slicePos);

			Debug.DrawLine(transform.position, slicePos, Color.green, 10);

			var sliceCollider = this.GetComponent<Collider>();
			if(sliceCollider != null) { sliceCollider.enabled = false; }

			this.gameObject.EnumerateChildren(o => {
				var childCollider = o.GetComponent<Collider>();
				if(childCollider != null) { childCollider.enabled = false; }

				Rigidbody childBody = o.GetComponent<Rigidbody>();
				if(childBody != null) {
					childBody.isKinematic = true;
					childBody.useGravity = false;
					Destroy(childBody);
				}
			});

			// Keeps the slice's heading along the surface while its up matches the other surface's
			// up.
			var forwardTangent = stickySurface.transform.forward.ProjectOnSurface(otherStickySurface.transform.up);

			Quaternion rotation = Quaternion.LookRotation(forwardTangent, otherStickySurface.transform.up);

			transform.AlignPositionByChild(stickySurface.transform, slicePos, rotation * Quaternion.Euler(this.Offset));

			transform.parent = otherStickySurface.transform.parent;
	    	this.Collect();
	    }
	}
