/*
 * Maps identifiers to CommandParameter objects and offers typed reads that fall back to a default.
 * The indexer returns null for an unknown identifier, and Contains treats a parameter with empty
 * raw text as absent.
 */
using System.Collections.Generic;

public class CommandParameters
{
    public CommandParameters()
    {
    }

    public CommandParameter this[string identifier]
    {
        get
        { 
            CommandParameter p = null;

            if(m_parametersByID.TryGetValue(identifier, out p) == true)
                return p;
            return null;
        }

        set { Set(identifier, value); }
    }

    public T TryGet<T>(string parameterName, T defaultValue)
    {
        // A missing parameter and one with empty raw text both return defaultValue.
        if(Contains(parameterName) == false)
            return defaultValue;

        return (this[parameterName].ValueAs<T>());
    }

    public bool Contains(string parameterName)
    {
        return m_parametersByID.ContainsKey(parameterName) && !string.IsNullOrEmpty(m_parametersByID[parameterName].RawValue);
    }

    public void Set(string alias, CommandParameter value)
    {
        // This overwrites any parameter already stored under the same identifier.
        m_parametersByID[alias] = value;
    }

    private Dictionary<string, CommandParameter> m_parametersByID = new Dictionary<string, CommandParameter>();
}
