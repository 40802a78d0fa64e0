/// <summary>
/// The outcome of a debug console command.
/// </summary>
public enum ConsoleCommandResultTypes
{
	Succeeded,
	Failed,
	MissingParameters,
	InvalidParameters,
}
