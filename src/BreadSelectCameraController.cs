/*
 * Moves between camera circuit nodes found among this object's children. A jump blends instantly,
 * while a move along the circuit blends through a transition's animated camera. A jump changes the
 * current node at once, but a queued transition changes it only when it completes, so the next
 * transition is looked up from the node the camera last settled on. The point of view is copied
 * from the blender, which Awake must have created first.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using Engine.Input;
using ZenriVik;
using ZenriVik.MainMenu.Signals;

public class BreadSelectCameraController : CameraBase{
	[SerializeField] private List<CameraCircuitNode>	_views = new List<CameraCircuitNode>();
	[Edit.ReadOnly]
	[SerializeField] private CameraCircuitNode m_currentView;
	private SimpleCameraBlender m_simpleBlender;
	
	[ExposedMethod("JumpTo")]
	public string	TestChangeView  = "SetView";
	[ExposedMethod("AttemptTransition")]
	public string	TestAttemptTransition  = "AttemptTransition";	
	[ExposedMethod("TransitionTo")]
	public string	TestTransitionTo  = "TransitionTo";
	
	/// <summary>
	/// Reads the blender's state, so it needs Awake to have run.
	/// </summary>
	public bool IsTransitioning { get{ return m_simpleBlender.IsTransitioning; } }
	
	public void JumpTo(CameraCircuitNode view)
	{
		// Matches by reference, so a node not in the list is ignored and the view stays put.
		var circuitNode = _views.Find(node => node == view);
		
		if(circuitNode != null)
		{
			m_simpleBlender.TransitionTo(circuitNode.Camera, 0f);
			m_currentView = circuitNode;
		}
	}
	
	public void JumpTo(string viewName)
	{
		// Names match after trimming and ignoring case, so " Crust " finds a node named "crust".
		var circuitNode = _views.Find(view => string.Compare( view.ViewName.Trim(), viewName.Trim(), System.StringComparison.InvariantCultureIgnoreCase ) == 0);
		
		if(circuitNode != null)
		{
			m_simpleBlender.TransitionTo(circuitNode.Camera, 0f);
			m_currentView = circuitNode;
		}
	}
	
	public bool TransitionTo(CameraCircuitNode view, System.Action onTransitioned = null )
	{		
		// With no current view, such as before any jump, no transition can be found and the call
		// returns false.
		if(m_currentView != null )
		{
			CameraCircuitTransition foundTransition;
			
			if(m_currentView.FindTransition( transition => transition.TargetNode == view, out foundTransition ))
			{
				var queued = m_simpleBlender.TransitionVia( foundTransition.AnimatedCamera,
					() => {
						// Runs when the animated transition finishes, and then notifies the
						// caller.
						m_currentView = foundTransition.TargetNode;
						onTransitioned.SafeInvoke();
					});

				return queued;
			}
		}		
		
		return false;
	}
	
	public bool TransitionByName(string view, System.Action onTransitioned = null)
	{
		if(m_currentView != null )
		{
			CameraCircuitTransition foundTransition;
			
			if(m_currentView.FindTransition( transition => string.Compare( view.Trim(), transition.TargetNode.ViewName.Trim(), System.StringComparison.InvariantCultureIgnoreCase ) == 0, out foundTransition ))
			{
				var queued = m_simpleBlender.TransitionVia( foundTransition.AnimatedCamera,
					() => {
						m_currentView = foundTransition.TargetNode;
						onTransitioned.SafeInvoke();
					});

				return queued;
			}
		}		
		
		return false;
	}
	
	public bool AttemptTransition(string transitionName, System.Action onTransitioned = null)
	{
		if(m_currentView != null )
		{
			CameraCircuitTransition foundTransition;
			
			if(m_currentView.FindTransition(transitionName, out foundTransition))
			{
				var queued = m_simpleBlender.TransitionVia( foundTransition.AnimatedCamera,
					() => {
						m_currentView = foundTransition.TargetNode;
						onTransitioned.SafeInvoke();
					});

				return queued;
			}
		}
		
		return false;
	}
	
	protected override POV CalculatePOV ()
	{
		// Returns null until the blender exists.
		return m_simpleBlender ? m_simpleBlender.POV.Clone() : null;
	}
	
	protected void Awake()
	{
		gameObject.EnsureComponent(ref m_simpleBlender);
		
		// Rebuilds the list from the child nodes and discards whatever was assigned in the
		// inspector.
		var Children = gameObject.GetComponentsInChildren<CameraCircuitNode>();
		_views.Clear();		
		foreach(var child in Children)
		{
			_views.Add(child);
		}
	}
}
