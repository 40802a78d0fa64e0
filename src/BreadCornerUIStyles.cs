/// <summary>
/// How the bread's corner handles are labelled, after the control scheme and gamepad in use.
/// </summary>
public enum BreadCornerUIStyles
{
	Undefined,
	Keyboard,
	Gamepad360,
	GamepadPS4,
	Touch,
	All,
}
