/*
 * Replaces the attached Rigidbody's center of mass with a local-space value in Awake. In the
 * editor it draws that value as a green sphere, and when not playing it also draws the Rigidbody's
 * current center as a red one.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[DisallowMultipleComponent]
public class ChangeCenterOfMass : MonoBehaviour 
{
	[SerializeField] private Vector3 _centerOfMass;

	private Rigidbody _rb;
	
	protected void Awake()
	{
		_rb = GetComponent<Rigidbody>();
		_rb.centerOfMass = _centerOfMass;
	}


	protected void OnDrawGizmosSelected()
	{
		var t = transform;
		
		if(!Application.isPlaying)
		{
			Gizmos.color = Color.red;
			
			var centerOfMass = GetComponent<Rigidbody>().centerOfMass;
			var point = t.TransformPoint(centerOfMass);
			Gizmos.DrawSphere(point, 0.25f);


		}

		Gizmos.color = Color.green;

		
		var p = transform.TransformPoint(_centerOfMass);
		Gizmos.DrawSphere(p, 0.25f);
	}
}
