using UnityEngine;

/// <summary>
/// Turns its target's local rotation from the angles From to the angles To (degrees about each axis).
/// </summary>
public class RotateTweener : UITweener
{
	public Vector3 From;
	public Vector3 To;

	protected override void Apply(float t)
	{
		Target.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(From, To, Evaluate(t)));
	}
}
