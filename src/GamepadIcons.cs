/// <summary>
/// Which gamepad's button icons are shown; saved as an int in the preferences (0 Xbox 360,
/// 1 PlayStation 4). Xbox360 is the same value under the other spelling the code uses.
/// </summary>
public enum GamepadIcons
{
	XBox360 = 0,
	PlayStation4 = 1,
	Xbox360 = XBox360,
}
