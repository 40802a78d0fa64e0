/*
 * Keeps this object at the local position and Euler rotation offsets it had from the followed
 * transform at Start. The offsets are reapplied every frame.
 */
using UnityEngine;

public class FollowJar : MonoBehaviour
{
	[SerializeField]
	private Transform _transformToFollow;

	private Transform t;
	private Vector3 transformOffset;
	private Vector3 rotOffset;

	void Start ()
	{
		t = transform;
		transformOffset = t.localPosition - _transformToFollow.localPosition;
		rotOffset = t.localRotation.eulerAngles - _transformToFollow.localRotation.eulerAngles;
	}
	
	void Update()
	{
		// Following stops once the target is destroyed.
		if (_transformToFollow)
		{
			t.localPosition = _transformToFollow.localPosition + transformOffset;
			t.localRotation = Quaternion.Euler(_transformToFollow.localRotation.eulerAngles + rotOffset);
		}
	}
}
