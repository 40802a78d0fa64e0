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
	}
}
