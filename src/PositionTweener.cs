using UnityEngine;

/// <summary>
/// Moves its target's local position from From to To.
/// </summary>
public class PositionTweener : UITweener
{
	public Vector3 From;
	public Vector3 To;

	protected override void Apply(float t)
	{
		Target.localPosition = Vector3.LerpUnclamped(From, To, Evaluate(t));
	}
}
