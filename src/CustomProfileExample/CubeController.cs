/*
 * Drives a sample cube from the active InControl device each frame. The action buttons pick its
 * material colour, and the direction input and right stick rotate it in world space. The scroll
 * wheel shifts a target depth, and the cube glides toward it at 25 units per second. The triggers
 * set the vibration of the left and right motors. Start stores the starting position as the
 * target, so x and y stay fixed and only the depth changes.
 */
using InControl;
using UnityEngine;


namespace CustomProfileExample
{
	public class CubeController : MonoBehaviour
	{
		Vector3 targetPosition;


		void Start()
		{
			targetPosition = transform.position;
		}


		// Update is called once per frame
		void Update()
		{
			var inputDevice = InputManager.ActiveDevice;

			// Change material color based on action button.
			GetComponent<Renderer>().material.color = GetColorFromActionButtons( inputDevice );
			transform.Rotate( Vector3.down, 500.0f * Time.deltaTime * inputDevice.Direction.X, Space.World );
			transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.Direction.Y, Space.World );

			// Use right stick to rotate, left stick is already used for directions in this profile.
			transform.Rotate( Vector3.down, 500.0f * Time.deltaTime * inputDevice.RightStickX, Space.World );
			transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.RightStickY, Space.World );

			// Use the mouse scroll wheel to control depth on a mouse, because this is awesome.
			var scrollWheel = inputDevice.GetControl( InputControlType.ScrollWheel );
			// The depth target is clamped to -10..25. For example, z 24.5 plus a scroll of 1 gives
			// 25.
			targetPosition.z = Mathf.Clamp(targetPosition.z + scrollWheel, -10, 25); 
			transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * 25.0f);

			// Vibrate motor with trigger pull amount.
			InputManager.ActiveDevice.Vibrate( inputDevice.LeftTrigger, inputDevice.RightTrigger );
		}


		Color GetColorFromActionButtons( InputDevice inputDevice )
		{
			// The checks run in order, so the first pressed button wins. For example, holding
			// Action1 and Action2 together gives green.
			if (inputDevice.Action1)
			{
				return Color.green;
			}
			if (inputDevice.Action2)
			{
				return Color.red;
			}
			if (inputDevice.Action3)
			{
				return Color.blue;
			}
			if (inputDevice.Action4)
			{
				return Color.yellow;
			}
			if (inputDevice.LeftBumper)
			{
				return Color.magenta;
			}
			return Color.white;
		}
	}
}
