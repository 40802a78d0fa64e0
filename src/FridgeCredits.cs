/*
 * Fills the credit polaroids under this object with the configured entries at Start, after calling
 * Shuffle on the entry list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Credits screen.
/// </summary>
public class FridgeCredits : MonoBehaviour
{
	/// <summary>
	/// Credits entry.
	/// </summary>
	[Serializable]
	public class Entry
	{
		/// <summary>
		/// Photo.
		/// </summary>
		public Texture Photo;

		/// <summary>
		/// Annotation.
		/// </summary>
		public string Annotation;
	}

	public List<Entry> Entries;
	public List<CreditedPolaroid> Polaroids = new List<CreditedPolaroid>();

	void Start()
	{
		Shuffle();
	}

	public void Shuffle()
	{
		Polaroids.AddRange(GetComponentsInChildren<CreditedPolaroid>());
		
		Entries.Shuffle();
		
		// Pairs entry i with polaroid i up to the shorter list; a null entry leaves its polaroid
		// unchanged.
		for (int i = 0; i < Entries.Count && i < Polaroids.Count; i++)
		{
			var entry = Entries[i];
			
			if (entry == null)
				continue;
			
			Polaroids[i].Photo = entry.Photo;
			Polaroids[i].Annotation = entry.Annotation;
		}
	}
}
