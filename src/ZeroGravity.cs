/*
 * Sets global physics gravity to zero while enabled and to -9.81 on Y when disabled.
 */
using UnityEngine;

public class ZeroGravity : MonoBehaviour 
{
	protected void OnEnable()
	{
		Physics.gravity = Vector3.zero;
	}

	protected void OnDisable()
	{
		Physics.gravity = new Vector3(0, -9.81f, 0);
	}
}
