/*
 * Reports how far a hinged dial has turned from its start rotation, as a fraction of the hinge's
 * limit range.
 */
using UnityEngine;

public class GasHeaterDial : MonoBehaviour
{
	[SerializeField]
	private Vector3 _startingRotation;

	private HingeJoint hinge;
	private Quaternion startRotationQuaternion;
	private float hingeRangeAngle;


	public float CurrentDialAngle01()
	{
		if (startRotationQuaternion == transform.rotation)
		{
			return 0;
		}
		else
		{
			// The angle is unsigned. With limits of -45 to 45 the range is 90, so a 45-degree turn
			// gives 0.5.
			return Mathf.Clamp01(Quaternion.Angle(startRotationQuaternion, transform.rotation) / hingeRangeAngle);
		}
	}


	void Start()
	{
		hinge = GetComponent<HingeJoint>();
		startRotationQuaternion = transform.rotation;
		hingeRangeAngle = hinge.limits.max - hinge.limits.min;

	}
}
