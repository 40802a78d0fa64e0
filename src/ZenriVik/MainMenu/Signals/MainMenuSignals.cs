using Engine.Systems.FSM;

namespace ZenriVik.MainMenu.Signals
{
	/// <summary>
	/// Asks the main menu to start the tutorial level.
	/// </summary>
	public class StartTutorialSignal : IStateSignal
	{
	}

	/// <summary>
	/// Asks the main menu to start the May 4th level.
	/// </summary>
	public class StartMay4thSignal : IStateSignal
	{
	}

	/// <summary>
	/// Asks the main menu to start the Tf2 level.
	/// </summary>
	public class StartTF2Signal : IStateSignal
	{
	}

	/// <summary>
	/// Asks the main menu to quit the game.
	/// </summary>
	public class ExitGame : IStateSignal
	{
	}
}
