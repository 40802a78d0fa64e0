/*
 * Holds one console parameter and converts its raw text to the expected type when it is
 * constructed, using TypeDescriptor converters. It compares against strings by lowercased raw
 * text. Conversion problems surface as ArgumentException. The implicit conversion to string yields
 * the Identifier, not the raw value.
 */
using System;
using System.ComponentModel;

public class CommandParameter
{
    public CommandParameter(string identifier, string value, Type expectedType)
    {
        Identifier = identifier;
        RawValue = value;
        ExpectedType = expectedType ;

        TypeConverter converter = TypeDescriptor.GetConverter(expectedType);
        // String parameters skip the converter and keep the raw text unchanged.
        if(expectedType == typeof(string))
        {
            Value = RawValue;
        }
        else
        {
            if (converter.CanConvertFrom(typeof(string)) == false)
                throw new ArgumentException("Cannot convert parameter to type "+expectedType.FullName);

            try
            {
                // For example, "42" with int stores a boxed 42. The text "abc" with int makes the
                // converter throw, and that is rethrown as an ArgumentException without the inner
                // exception.
                Value = converter.ConvertFromString(RawValue);
            }
            catch
            {
                throw new ArgumentException("Unable to convert parameter to desired type.");
            }
        }
    }

    public string Identifier { get; set; }
    public string RawValue { get; private set; }
    public object Value { get; set; }
    public Type ExpectedType { get; set; }

    public T ValueAs<T>()
    {
        // If the stored Value already is a T, it is returned as is. Otherwise it is passed to T's
        // converter.
        if(Value is T)
        {
            return (T)Value;
        }

        TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
        if (converter.CanConvertFrom(typeof(string)) == false)
            throw new ArgumentException("Cannot convert parameter to type " + typeof(T).FullName);

        return (T)converter.ConvertFrom(Value);
    }

    public override bool Equals(object obj)
    {
        string asString = obj as string;
        if(asString != null)
        {
            // Strings are matched case-insensitively against RawValue, so "HELP" equals a
            // parameter whose raw text is "help". Any other object falls back to reference
            // equality.
            return (asString.ToLower().CompareTo(RawValue.ToLower()) == 0);
        }

        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public static implicit operator string(CommandParameter commandParameter)
    {
        // A null parameter converts to an empty string instead of throwing.
        return ((object)commandParameter != null ? commandParameter.Identifier : string.Empty);
    }

    public static bool operator==(CommandParameter a, string b)
    {
        // A null on either side gives false.
        if(b != null && (object)a != null)
            return b.ToLower().CompareTo(a.RawValue.ToLower()) == 0;

        return false;
    }

    public static bool operator!=(CommandParameter a, string b)
    {
        return (a == b)==false;
    }
}
