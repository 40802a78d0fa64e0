/*
 * Yaws the orbit camera by _panSpeed per second; scaling by frame time keeps the rate independent
 * of frame rate.
 */
using UnityEngine;

public class OrbitCameraPanner : MonoBehaviour {

	#region fields with accessors
	#endregion

	#region Variables
	[SerializeField] OrbitCamera _camera;
	[SerializeField] float _panSpeed = 1f;
	#endregion

	#region Unity lifecycle
	void Update()
	{
		_camera.Yaw(_panSpeed * Time.deltaTime);
	}
	#endregion
}
