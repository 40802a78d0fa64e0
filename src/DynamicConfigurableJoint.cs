/*
 * Forwards Unity's joint-break callback as a Broken event carrying the force that broke the joint.
 */
using System;
using UnityEngine;

public class DynamicConfigurableJoint : MonoBehaviour
{
	public event Action<float> Broken;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnJointBreak(float breakForce)
	{
		if (this.Broken != null)
		{
			this.Broken(breakForce);
		}
	}
}
