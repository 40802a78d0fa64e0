namespace ZenriVik
{
	/// <summary>
	/// The player's control scheme; saved as an int. The settings selector lists KeyboardAndMouse
	/// and Gamepad as its options 0 and 1 (scheme value minus one). Default is the scheme of a
	/// desktop build (Preferences.ControlScheme), keyboard and mouse.
	/// </summary>
	public enum ControlSchemes
	{
		KeyboardAndMouse = 1,
		Gamepad = 2,
		Touch = 3,
		Default = KeyboardAndMouse,
	}
}
