/*
 * Component exposing a MaxAngle setting that defaults to 90 degrees.
 */
using UnityEngine;

public class StickyCheeseSurface : MonoBehaviour {

	public float MaxAngle = 90;

	void OnCollisionStay(Collision collisionInfo) {

	}
}
