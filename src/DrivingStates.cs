/// <summary>
/// The states of the epilogue driver's steering (DrivingSteering).
/// </summary>
public enum DrivingStates
{
	Driving,
	HittingBump,
}
