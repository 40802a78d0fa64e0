namespace Engine.Input
{
	/// <summary>
	/// Names of the mouse's parts.
	/// </summary>
	public static class Mouse
	{
		public enum Buttons
		{
			Left,
			Right,
			Middle,
		}
	}
}
