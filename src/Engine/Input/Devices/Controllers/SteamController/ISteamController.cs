namespace Engine.Input.Devices.Controllers.SteamController
{
	/// <summary>
	/// A Steam controller: buttons, pads' touches, the two pads as axes.
	/// </summary>
	public interface ISteamController : IDevice
	{
		IInputButton Button(Buttons button);

		IInputAxis Axis1(Axis1D axis);

		IInputAxis2D Axis2(Axis2D axis);
	}

	public enum Buttons
	{
		Button0,
		Button1,
		Button2,
		Button3,
		Touch0,
		Touch1,
		Touch2,
		Touch3,
		Menu,
		Steam,
		Escape,
		LeftClick,
		RightClick,
		LeftBumper,
		RightBumper,
		LeftTrigger,
		RightTrigger,
		BackLeft,
		BackRight,
	}

	public enum Axis1D
	{
		LeftX,
		LeftY,
		RightX,
		RightY,
	}

	public enum Axis2D
	{
		Left,
		Right,
	}
}
