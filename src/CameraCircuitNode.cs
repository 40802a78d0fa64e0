/*
 * Represents one view in a camera circuit. It mirrors the view of a wrapped camera and holds this
 * node's transitions, which can be looked up by name or by predicate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Engine;

public class CameraCircuitNode : CameraBase 
{
	#region fields

	public string ViewName;
	[SerializeField] public CameraBase Camera;

	[SerializeField] List<CameraCircuitTransition> m_transitions;

	#endregion

	#region Public methods
	public bool FindTransition(string transitionName, out CameraCircuitTransition out_foundTransition)
	{
		// The name match ignores case because both sides are lowered, so "Left" finds a transition
		// named "left"; the first match in list order wins.
		out_foundTransition = m_transitions.Find((transition) => { return string.CompareOrdinal(transition.name.ToLower(), transitionName.ToLower()) == 0; });
		return out_foundTransition != null;
	}

	public bool FindTransition (Predicate<CameraCircuitTransition> predicate, out CameraCircuitTransition out_foundTransitions)
	{
		out_foundTransitions = null;
		foreach(CameraCircuitTransition foundTransition in m_transitions)
		{
			if(predicate(foundTransition))
			{
				out_foundTransitions = foundTransition;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Appends matches to the caller's list without clearing it, so the list must not be null, and
	/// the result is true if the list holds any items, including items added before the call.
	/// </summary>
	public bool FindTransitions (Predicate<CameraCircuitTransition> predicate, ref List<CameraCircuitTransition> out_foundTransitions)
	{
		foreach(CameraCircuitTransition foundTransition in m_transitions)
		{
			if(predicate(foundTransition))
			{
				out_foundTransitions.Add(foundTransition);
			}
		}

		return out_foundTransitions.Count != 0;
	}
	#endregion

	#region Overrides of Camera

	protected override POV CalculatePOV()
	{
		return Camera != null ? Camera.POV.Clone() : null;
	}
	#endregion
}
