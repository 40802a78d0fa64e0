/*
 * Base class for console commands. A subclass declares its parameters through DefineArg and
 * DefineOption and implements Process. Execute parses the raw strings with the command's own
 * parser and runs Process only when parsing succeeds. It then maps the returned Output onto a
 * ConsoleCommandResult.
 */
using System.Collections.Generic;

public abstract class ConsoleCommand
{
    public virtual string HelpString
    {
        get { return string.Empty; }
    }

    public ConsoleCommandResult Execute(List<string> rawParameters)
    {
        CommandParameters internalParams = null;
        try
        {
            // When parsing fails, Process is never called and the caller gets InvalidParameters.
            if (m_parameterParser.Parse(rawParameters, out internalParams) == true)
            {
                var result = Process(internalParams);

                if (result.Succeeded == true)
                {
                    // The message from Process is carried through unchanged in both the success
                    // and the failure case.
                    return ConsoleCommandResult.Succeed(result.Message);
                }
                else
                {
                    return ConsoleCommandResult.Fail(result.Message);
                }
            }
            else
            {
                return new ConsoleCommandResult(ConsoleCommandResultTypes.InvalidParameters);
            }
        }
        catch (MissingParameterException)
        {
            return new ConsoleCommandResult(ConsoleCommandResultTypes.MissingParameters);
        }
    }

    protected abstract Output Process(CommandParameters parameters);

    protected void DefineArg<T>(int index, string identifier, bool mandatory = false)
    {
        m_parameterParser.DefineArg(index, identifier, typeof(T), mandatory);
    }

    protected void DefineOption<T>(string identifier, bool mandatory = false)
    { 
        m_parameterParser.DefineOption(identifier, typeof(T), mandatory);
    }
    private CommandParameterParser m_parameterParser = new CommandParameterParser();

    public class Output
    {
        public Output (bool result)
        {
            Succeeded = result;
        }

        public Output(bool success, string outputString) : this(success)
        {
            Message = outputString;
        }

        public static Output Fail()
        {
            return new Output(false);
        }

        public static Output Fail(string message)
        {
            return new Output(false, message);
        }

        public static Output Succeed()
        {
            return new Output(true);
        }

        public static Output Succeed(string message)
        {
            return new Output(true, message);
        }

        /// <summary>
        /// string.Format throws FormatException if a placeholder index has no matching entry in
        /// formatParams.
        /// </summary>
        public static Output SucceedFormatted(string message, params object[] formatParams)
        {
            return new Output(true, string.Format(message, formatParams));
        }

        public bool Succeeded;
        /// <summary>
        /// Defaults to empty rather than null, so callers can compare it against string.Empty.
        /// </summary>
        public string Message = string.Empty;
    }
}
