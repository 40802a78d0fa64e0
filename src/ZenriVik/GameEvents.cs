namespace ZenriVik
{
	/// <summary>
	/// The events of a play session raised through LTGame.Events (for analytics listeners).
	/// </summary>
	public enum GameEvents
	{
		LevelStarted,
		LevelWon,
		LevelLost,
		LevelRestart,
		LevelLeaveTutorial,
	}
}
