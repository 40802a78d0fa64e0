using Engine.Systems.FSM;

/// <summary>
/// A game mode was clicked (its magnet on the calendar cover, or a calendar tab): open it.
/// </summary>
public class GameModeClickedSignal : IStateSignal
{
	public readonly LTGameMode Mode;

	public GameModeClickedSignal(LTGameMode mode)
	{
		Mode = mode;
	}
}

/// <summary>
/// A game mode was pointed at on the calendar cover: highlight it.
/// </summary>
public class GameModeSelectedSignal : IStateSignal
{
	public readonly LTGameMode Mode;

	public GameModeSelectedSignal(LTGameMode mode)
	{
		Mode = mode;
	}
}
