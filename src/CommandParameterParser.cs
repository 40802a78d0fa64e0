/*
 * Turns a list of raw argument strings into a CommandParameters set. It follows the positional
 * argument definitions registered with DefineArg, which must be made before Parse. Parse walks the
 * strings in order and pairs each string without a colon with the definition at its position,
 * converting it through CommandParameter. After the walk, every mandatory positional argument must
 * be present for Parse to return true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

public class CommandParameterParser
{
    public CommandParameterParser()
    {
    }

    public void DefineArg(int index, string identifier, Type expectedType, bool mandatory)
    {
        // Dictionary.Add throws ArgumentException if the same index is defined twice.
        m_argDescriptors.Add(index, new ArgDescriptor(identifier, expectedType, index, mandatory));
    }

    public void DefineOption(string identifier, Type expectedType, bool mandatory)
    {
        // Dictionary.Add throws ArgumentException if the same option identifier is defined twice.
        m_optionDescriptors.Add(identifier, new OptionDescriptor(identifier, expectedType, mandatory));
    }

    public bool Parse(List<string> rawArgs, out CommandParameters out_parameters)
    {
        // The position counts only strings without a colon. For example, in ["a", "x:y", "b"] the
        // string "b" is at position 1.
        int argCount = 0;
        out_parameters = new CommandParameters();

        foreach (string arg in rawArgs)
        {
            if (arg.Contains(":"))
            {
                string[] args = arg.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                if (args.Length != 2)
                {
                }
            }
            else
            {
                ArgDescriptor descriptor;
                // A position with no definition is skipped, but it still advances argCount.
                if (m_argDescriptors.TryGetValue(argCount, out descriptor))
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(descriptor.ExpectedType);
                    // If the expected type cannot convert from a string, the argument is not
                    // stored. A mandatory argument of that type then fails the check below.
                    if (converter.CanConvertFrom(typeof(string)))
                    {
                        try
                        {
                            out_parameters.Set(descriptor.Identifier, new CommandParameter(descriptor.Identifier, arg, descriptor.ExpectedType));
                        }
                        catch
                        {
                            // One failed conversion ends the whole parse with false, and
                            // out_parameters keeps whatever was set before it.
                            return false;
                        }
                    }
                }

                ++argCount;
            }
        }


        //look for missing mandatory args.
        foreach (ArgDescriptor descriptor in m_argDescriptors.Values)
        {
            if (descriptor.IsMandatory)
            {
                // Contains also treats a parameter with empty raw text as missing.
                if (out_parameters.Contains(descriptor.Identifier) == false)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Holds the identifier, the expected type and the mandatory flag that both kinds of definition
    /// share.
    /// </summary>
    public abstract class ParameterDescriptor
    {
        public ParameterDescriptor(string identifier, Type expectedType, bool isMandatory)
        {
            Identifier = identifier;
            IsMandatory = isMandatory;
            ExpectedType = expectedType;
        }

        public bool IsMandatory { get; protected set; }
        public string Identifier { get; protected set; }
        public Type ExpectedType { get; protected set; }
    }

    public class ArgDescriptor : ParameterDescriptor
    {
        public ArgDescriptor(string identifier, Type expectedType, int index, bool isMandatory)
            : base(identifier, expectedType, isMandatory)
        {
            Index = index;
        }

        public int Index { get; protected set; }
    }

    public class OptionDescriptor : ParameterDescriptor
    {
        public OptionDescriptor(string identifier, Type expectedType, bool isMandatory)
            : base(identifier, expectedType, isMandatory)
        {
        }
    }

    private Dictionary<string, OptionDescriptor> m_optionDescriptors = new Dictionary<string, OptionDescriptor>();
    /// <summary>
    /// Keyed by position among the strings that have no colon.
    /// </summary>
    private Dictionary<int, ArgDescriptor> m_argDescriptors = new Dictionary<int, ArgDescriptor>();
}
