/*
 * Drives a spline camera over a fixed Duration in seconds. Update advances the elapsed time while
 * playing. CalculatePOV turns the normalized time into a spline position through DisplacementCurve
 * and into a field-of-view parameter through FOVCurve. Play resets and starts, Pause freezes, and
 * Stop rewinds the spline camera to its start.
 */
using UnityEngine;

public class AnimatedSplineCameraCurve : AnimatedSplineCameraBase
{
	#region fields with accessors

	#endregion

	#region Variables
	float m_elapsedTime;
	bool m_isPlaying;

	public AnimationCurve DisplacementCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public AnimationCurve FOVCurve = AnimationCurve.Linear(0f, 0f, 1f, 45f);

	public float Duration = 1f;

	#endregion
	#region Unity lifecycle

	void Update()
	{
		if(m_isPlaying)
		{
			m_elapsedTime += Time.deltaTime;
			// Once elapsed reaches Duration, playback stops but elapsed keeps its value, so the
			// clamped time stays at 1 and the camera holds its end pose.
			if(m_elapsedTime >= Duration)
			{
				HasCompleted = true;
				m_isPlaying = false;
			}
		}		

		if(Camera != null)
		{
			UpdateCamera();
			UpdateView();
		}
	}
	#endregion

	#region Animation play control
	public override void Play()
	{
		// Stop runs first so that both the elapsed time and the spline camera's Time restart from
		// 0.
		Stop();

		if(Camera == null)
		{
			Debug.LogWarning("Missing spline camera");
			return;
		}

		HasCompleted = false;
		m_elapsedTime = 0f;
		m_isPlaying = true;
	}

	public override void Pause ()
	{
		m_isPlaying = false;
	}

	public override void Stop ()
	{
		m_elapsedTime = 0f;
		m_isPlaying = false;

		if(Camera != null)
		{
			Camera.Time = 0f;
			Camera.UpdateCamera();
			Camera.UpdateView();
		}
	}
	#endregion

	#region Overrides of AnimatedSplineCameraBase

	protected override Engine.POV CalculatePOV()
	{
		// Clamped to 0..1, so 1.5 s into a 1 s Duration gives 1.
		float elapsed = Mathf.Clamp01(m_elapsedTime / Duration);

		// Just calculate spline
		var displacement = DisplacementCurve.Evaluate(elapsed);
		Engine.POV pov = new Engine.POV();

		if(Camera != null)
		{
			Camera.Time = displacement;
			Camera.UpdateCamera();
			Camera.UpdateView();
			pov = Camera.POV.Clone();

			// Override FOV
			var fov = FOVCurve.Evaluate(elapsed);
			// The curve's value goes to GetFieldOfViewAtT as its t, not as degrees; that method
			// lerps between the end cameras' FOVs with Mathf.Lerp, which clamps t to 0..1.
			pov.FOV = Camera.GetFieldOfViewAtT(fov);
		}
		
		return pov;
	}
	#endregion
}
