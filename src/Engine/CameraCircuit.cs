/*
 * Moves between the nodes of a circuit of views by way of transition cameras. Assigning
 * NextTransition queues a transition, which Update starts on the next frame. The blender first
 * blends out to the transition's animated camera. When the transition raises Completed, the
 * blender blends in to the target node's camera and ActiveNode advances. The circuit's own view is
 * always the blender's output.
 */
using UnityEngine;
using System;

namespace Engine
{
	public class CameraCircuit : CameraBase
	{
		#region fields with accessors

		public bool IsTransitioning 
		{ 
			get 
			{ 
				return m_pendingTransition != null; 
			}	
		}

		#endregion

		#region Variables

		public CameraBlender CameraBlender;
		public CameraCircuitTransition NextTransition;
		public CameraCircuitNode ActiveNode;
		public bool BlockInterruptions;

		#endregion

		#region Fields

		CameraCircuitTransition m_pendingTransition;
		Action<CameraCircuitTransition> m_pendingCompleted;

		#endregion

		#region Unity lifecycle
		void Start()
		{
			// Start cuts straight to the starting node, using a constant blend factor of 1 instead
			// of a timed blend.
			if(ActiveNode != null && ActiveNode.Camera != null)
			{
				CameraBlender.Transition(ActiveNode.Camera, new StaticBlendFactor(1f));
			}
		}

		void Update()
		{
			if(NextTransition != null)
			{
				ExecuteTransition(NextTransition);
				// Cleared here so that each assignment starts its transition only once.
				NextTransition = null;
			}
		}
		#endregion

		#region Private methods
		void ExecuteTransition(CameraCircuitTransition transition)
		{
			ExecuteTransition(transition, null);
		}

		void ExecuteTransition(CameraCircuitTransition transition, Action<CameraCircuitTransition> onCompleteAction)
		{
			// A transition started while another is still pending deactivates the older
			// transition's camera.
			if(m_pendingTransition != null)
			{
				m_pendingTransition.Camera.gameObject.SetActive(false);
				m_pendingTransition.Completed -= m_pendingCompleted;
			}

			Action<CameraCircuitTransition> completed = null;
			completed = (transitionedCamera) => 
			{
				// Each execution responds to a single completion only.
				transition.Completed -= completed;
				CameraBlender.Transition(transition.TargetNode.Camera, new TimedBlendFactor(transition.BlendIn));
				ActiveNode = transition.TargetNode;
				transitionedCamera.gameObject.SetActive(false);
				// Clearing the pending transition is what makes IsTransitioning report false
				// again.
				m_pendingTransition = null;
				
				if(onCompleteAction != null)
				{
					onCompleteAction(transition);
				}
			};
			transition.Completed += completed;
			m_pendingCompleted = completed;

			transition.gameObject.SetActive(true);
			CameraBlender.Transition(transition.Camera, new TimedBlendFactor(transition.BlendOut));
			m_pendingTransition = transition;
		}
		#endregion

		#region Overridden methods
		protected override POV CalculatePOV()
		{
			return CameraBlender.POV;
		}
		#endregion
	}
}
