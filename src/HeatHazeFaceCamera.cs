/*
 * Turns its object every frame so that its forward axis points at the main camera.
 */
using UnityEngine;


public class HeatHazeFaceCamera : MonoBehaviour
{
	Transform t;


	// Use this for initialization
	void Start()
	{
		this.t = transform;
	}
	
	// Update is called once per frame
	void Update()
	{
		this.t.LookAt(Camera.main.transform.position);
	}
}
