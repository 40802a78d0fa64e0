/*
 * Holds the outcome of running a console command, made of a result kind and an optional message,
 * with factory helpers for success and failure. Succeeded is true only for the Succeeded kind, so
 * MissingParameters and InvalidParameters both count as failures.
 */
using UnityEngine;

public class ConsoleCommandResult
{
    /// <summary>
    /// This is one shared instance, and its Result and Message are public fields, so a change to it
    /// is seen by every user of EmptyFail.
    /// </summary>
    static public readonly ConsoleCommandResult EmptyFail = new ConsoleCommandResult(ConsoleCommandResultTypes.Failed);

	public ConsoleCommandResultTypes Result ;
	/// <summary>
	/// Defaults to empty rather than null, so DebugConsole can compare it against string.Empty.
	/// </summary>
	public string Message = string.Empty;

    public ConsoleCommandResult()
    {
    }

    public ConsoleCommandResult(ConsoleCommandResultTypes result)
    {
        Result = result;
    }

	public ConsoleCommandResult (ConsoleCommandResultTypes result, string message) : this (result)
	{
		Message = message;
	}

    public bool Succeeded { get { return Result == ConsoleCommandResultTypes.Succeeded; } }

    public static ConsoleCommandResult Fail()
    {
        return new ConsoleCommandResult(ConsoleCommandResultTypes.Failed);
    }

    public static ConsoleCommandResult Fail(string message)
    {
        return new ConsoleCommandResult(ConsoleCommandResultTypes.Failed, message);
    }

    public static ConsoleCommandResult Succeed()
    {
        return new ConsoleCommandResult(ConsoleCommandResultTypes.Succeeded);
    }

    public static ConsoleCommandResult Succeed(string message)
    {
        return new ConsoleCommandResult(ConsoleCommandResultTypes.Succeeded, message);
    }
}
