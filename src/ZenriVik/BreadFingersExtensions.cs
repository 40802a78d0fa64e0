using System;
using System.Collections.Generic;

namespace ZenriVik
{
	public static class BreadFingersExtensions
	{
		/// <summary>The fingers that match the predicate, leaving out the exclusions.</summary>
		public static List<FingerState> FindAll(this BreadFingers fingers, Predicate<FingerState> predicate, params FingerState[] exclusions)
		{
			var found = new List<FingerState>();
			fingers.FindAll(predicate, ref found, exclusions);
			return found;
		}

		/// <summary>Adds the fingers of the list that match the predicate to out_found, as BreadFingers.FindAll does; true when any did.</summary>
		public static bool FindAll(this List<FingerState> fingers, Predicate<FingerState> predicate, ref List<FingerState> out_found)
		{
			List<FingerState> found = fingers.FindAll(predicate);
			out_found.AddRange(found);
			return found.Count > 0;
		}
	}
}
