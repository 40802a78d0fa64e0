/*
 * Gives the same play controls as the legacy variant but through an Animator. The animator starts
 * frozen at speed 0, Play restarts the clip state from time 0 at speed 1, Pause sets the speed to
 * 0, and Stop jumps back to time 0 and freezes there. The view is read straight from Camera.POV.
 */
using UnityEngine;
using Engine;

public class AnimatedSplineCameraMechanim : AnimatedSplineCameraBase 
{
	#region fields with accessors
	
	#endregion

	#region Variables
	public AnimationClip Clip;
	public RuntimeAnimatorController AnimController;

	AnimatorOverrideController m_overrideController;
	Animator m_animator;

	#endregion

	#region Unity lifecycle
	void Start()
	{
		// Get animator
		m_animator = GetComponent<Animator>() ?? gameObject.AddComponent<Animator>();
		
		m_animator.speed = 0f;
		m_animator.applyRootMotion = false;
		m_animator.runtimeAnimatorController = AnimController;
		m_animator.enabled = true;
	}
	#endregion

	#region Animation play control
	public override void Play ()
	{
		m_animator.speed = 1f;
		// Clip.name must match a state name on layer 0 of AnimController; the last argument is the
		// normalized start time.
		m_animator.Play(Clip.name, 0, 0);
	}
	
	public override void Pause ()
	{
		m_animator.speed = 0f;
	}
	
	public override void Stop ()
	{
		m_animator.Play(Clip.name, 0, 0);
		m_animator.speed = 0f;
	}
	#endregion

	#region Overrides of AnimatedSplineCameraBase

	protected override POV CalculatePOV ()
	{
		return Camera.POV;
	}

	#endregion
}
