using UnityEngine;

/// <summary>
/// Scales its target's local scale from From to To.
/// </summary>
public class ScaleTweener : UITweener
{
	public Vector3 From = Vector3.zero;
	public Vector3 To = Vector3.one;

	protected override void Apply(float t)
	{
		Target.localScale = Vector3.LerpUnclamped(From, To, Evaluate(t));
	}
}
