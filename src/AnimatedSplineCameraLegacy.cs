/*
 * Plays one AnimationClip on the legacy Animation component and forwards the spline camera's
 * current view as its own. Awake must run before any play call because it registers the clip under
 * its own name and turns off automatic playback.
 */
using UnityEngine;
using Engine;

[ExecuteInEditMode]
[RequireComponent(typeof(Animation))]
public class AnimatedSplineCameraLegacy : AnimatedSplineCameraBase 
{
	#region fields with accessors
	
	#endregion

	#region Variables
	public AnimationClip Clip;
	Animation m_animation;
	#endregion

	#region Unity lifecycle
	void Awake()
	{
		// Get animation
		m_animation = GetComponent<Animation>() ?? gameObject.GetComponent<Animation>();

		// Make sure animation doesn't play automatically
		m_animation.playAutomatically = false;
		
		// Add clip
		m_animation.AddClip(Clip, Clip.name);
	}
	#endregion

	#region Animation play control
	public override void Play ()
	{
		m_animation[Clip.name].speed = 1f;
		m_animation.Play(Clip.name);
	}
	
	public override void Pause ()
	{
		m_animation[Clip.name].speed = 0f;
	}
	
	public override void Stop ()
	{
		// Playing and then stopping the clip leaves it rewound to its first frame, since stopping
		// a legacy animation rewinds it.
		m_animation.Play(Clip.name);
		m_animation.Stop(Clip.name);
	}
	#endregion

	#region Overrides of AnimatedSplineCameraBase

	protected override POV CalculatePOV ()
	{
		return Camera.POV;
	}

	#endregion
}
