/// <summary>
/// The steps of the tutorial level, in the order they are taught.
/// </summary>
public enum TutorialSteps
{
	Movement,
	PreciseMovement,
	Climbing,
	Nudging,
	Jumping,
}
