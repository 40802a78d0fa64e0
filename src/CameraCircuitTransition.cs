/*
 * Holds the data for one edge of a camera circuit: the source and target nodes, the animated
 * camera shown in between, and the blend-out and blend-in settings, plus the Completed callback
 * that the circuit listens to.
 */
using UnityEngine;
using System;
using Engine;

public class CameraCircuitTransition : MonoBehaviour 
{
	#region fields with accessors
	public virtual CameraBase Camera{ get {return AnimatedCamera; } }
	[SerializeField] public TransitionCamera AnimatedCamera;
	
	#endregion

	#region Variables
	public CameraCircuitNode SourceNode;
	public CameraCircuitNode TargetNode;

	public BlendParams BlendIn = new BlendParams(0.2f, BlendFunctions.Linear);
	public BlendParams BlendOut = new BlendParams(0.2f, BlendFunctions.Linear);

	public Action<CameraCircuitTransition> Completed;
	#endregion
}
