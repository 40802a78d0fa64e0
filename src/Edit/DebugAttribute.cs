using System;

namespace Edit
{
	/// <summary>
	/// Marks a field as debug state for the inspector; Visible says whether it is shown.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class DebugAttribute : Attribute
	{
		public readonly bool Visible;

		public DebugAttribute(bool visible)
		{
			Visible = visible;
		}
	}
}
