/*
 * Plays an animated spline camera as a transition. While it runs, it copies that camera's point of
 * view. When the camera's Completed event fires, it calls the caller's completion action.
 */
using UnityEngine;
using Engine;

public class AnimatedSplineCameraTransition : TransitionCamera{
	[SerializeField] private AnimatedSplineCameraBase _camera;	
	[SerializeField] private CameraBase _target;
	
	[ExposedMethod("Transition")]
	public string	TestTransition  = "Test Transition";
	
	public override void Transition(System.Action onComplete)
	{
		// Declared as null first so the delegate can refer to itself and unsubscribe after its one
		// call.
		System.Action<AnimatedSplineCameraBase> callback = null;
		callback = delegate(AnimatedSplineCameraBase obj) { 
			if(onComplete != null)
				onComplete();
			_camera.Completed -= callback;
		};
		
		
		_camera.Completed += callback;
		
		_camera.Play();		
	}
	
	protected override POV CalculatePOV()
	{
		return _camera.POV.Clone();
	}
	
	public override Engine.CameraBase	TargetCamera
	{
		get { return _target; }	
	}
	
	public override void Reset()
	{
		_camera.Stop();
	}
}
