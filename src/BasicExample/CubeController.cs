/*
 * Each frame, rotates its object in world space from the active device's left stick, at 500
 * degrees per second at full deflection.
 */
using InControl;
using UnityEngine;


namespace BasicExample
{
	public class CubeController : MonoBehaviour
	{
		// Update is called once per frame
		void Update()
		{
			var inputDevice = InputManager.ActiveDevice;

			transform.Rotate( Vector3.down, 500.0f * Time.deltaTime * inputDevice.LeftStickX, Space.World );
			transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.LeftStickY, Space.World );
		}
	}
}
