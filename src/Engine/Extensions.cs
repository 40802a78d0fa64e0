/*
 * Adds ordinal string equality and tolerance-based equality checks for vectors, quaternions and
 * floats.
 */
using System;

using UnityEngine;

/*
 * Extension methods you want in every project...
 */

namespace Engine
{
	public static class Extensions
	{
		/// <summary>
		/// Both branches use ordinal comparison, so culture rules never apply; caseSensitive only
		/// chooses whether case counts.
		/// </summary>
		public static bool Compare( this string text, string otherText, bool caseSensitive = true )
		{
			if ( caseSensitive )
			{
				return 0 == string.Compare( text, otherText, StringComparison.Ordinal );
			}
			else
			{
				return 0 == string.Compare( text, otherText, StringComparison.OrdinalIgnoreCase );
			}
		}


		/// <summary>
		/// Compares squared distance, so pass the squared tolerance: for 0.1 units use 0.01. The
		/// test is strict, so a zero precision never matches.
		/// </summary>
		public static bool AlmostEquals( this Vector3 target, Vector3 second, float sqrMagnitudePrecision )
		{
			return (target - second).sqrMagnitude < sqrMagnitudePrecision;
		}

		public static bool AlmostEquals( this Vector2 target, Vector2 second, float sqrMagnitudePrecision )
		{
			return (target - second).sqrMagnitude < sqrMagnitudePrecision;
		}

		public static bool AlmostEquals( this Quaternion target, Quaternion second, float maxAngle )
		{                        
			// Quaternion.Angle measures in degrees, so maxAngle is in degrees.
			return Quaternion.Angle(target, second) < maxAngle;
		}

		/// <summary>
		/// With the default float.Epsilon only an exact match passes, since no nonzero difference
		/// is smaller than it.
		/// </summary>
		public static bool AlmostEquals( this float target, float second, float floatDiff = float.Epsilon)
		{
			return Mathf.Abs( target - second ) < floatDiff;
		}
	}
}
