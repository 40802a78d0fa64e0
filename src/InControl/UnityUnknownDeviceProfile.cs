/*
 * A fallback gamepad profile for a joystick that no specific profile matches. It maps twenty
 * analog axes and twenty buttons straight onto the generic Analog and Button control slots, and it
 * always reports itself as not known.
 */
using UnityEngine;


namespace InControl
{
	public class UnityUnknownDeviceProfile : UnityInputDeviceProfile
	{
		public UnityUnknownDeviceProfile( string joystickName )
		{
			Name = "Unknown Device";

			// An empty joystick name leaves "Unknown Device"; a name such as "Pad" gives "Unknown
			// Device (Pad)".
			if (joystickName != string.Empty)
			{
				Name += " (" + joystickName + ")";
			}

			Meta = string.Empty;

			Sensitivity = 1.0f;
			LowerDeadZone = 0.2f;

			SupportedPlatforms = null;

			JoystickNames = new string[] { joystickName };

			AnalogMappings = new InputControlMapping[20];
			for (var i = 0; i < 20; i++)
			{
				// This relies on Analog0 to Analog19 being consecutive enum values, so for i = 3
				// the source Analog(3) lands on Analog3.
				AnalogMappings[i] = new InputControlMapping
				{
					Handle = "Analog " + i,
					Source = Analog( i ),
					Target = InputControlType.Analog0 + i
				};
			}

			ButtonMappings = new InputControlMapping[20];
			for (var i = 0; i < 20; i++)
			{
				ButtonMappings[i] = new InputControlMapping
				{
					Handle = "Button " + i,
					Source = Button( i ),
					Target = InputControlType.Button0 + i
				};
			}
		}


		public override bool IsKnown
		{
			get
			{
				return false;
			}
		}
	}
}
