using System;

namespace Edit
{
	/// <summary>
	/// Shows a serialized field in the inspector without letting it be edited.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ReadOnlyAttribute : Attribute
	{
	}
}
