/// <summary>
/// The ways to play a venue. The names go into save keys ("HasPlayed" + mode + venue), leaderboard
/// names and localisation keys ("modeName" + mode).
/// </summary>
public enum LTGameMode
{
	Undefined,
	Story,
	CheeseHunt,
	FreeRoam,
	Demolish,
	Circuit,
	ZeroGravity,
	PointToPoint,
	Tutorial,
	BounceLab,
	Adventure,
}
