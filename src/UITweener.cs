using System.Collections;
using UnityEngine;

/// <summary>
/// Plays one tween of a transform (its position, scale or rotation) from a start value to an end value over
/// Duration seconds after Delay, shaped by Curve; in unscaled time unless told otherwise, so it plays while the
/// game is paused.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	[SerializeField]
	protected Transform _target;

	public float Duration = 0.3f;
	public float Delay;
	public AnimationCurve Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public bool IgnoreTimeScale = true;
	public bool ApplyStartOnPlay = true;

	private Coroutine _tween;

	public bool IsPlaying { get; private set; }

	public Transform Target
	{
		get { return _target != null ? _target : transform; }
		set { _target = value; }
	}

	public void PlayTween(float delay = 0f)
	{
		Stop();
		if (ApplyStartOnPlay)
		{
			Apply(0f);
		}
		if (!gameObject.activeInHierarchy || (Duration <= 0f && Delay + delay <= 0f))
		{
			Apply(1f);
			return;
		}
		IsPlaying = true;
		_tween = StartCoroutine(Play(Delay + delay));
	}

	public void Stop()
	{
		if (_tween != null)
		{
			StopCoroutine(_tween);
			_tween = null;
		}
		IsPlaying = false;
	}

	/// <summary>
	/// Puts the target where the tween is at the point t (0 at the start, 1 at the end, before the curve).
	/// </summary>
	public void Sample(float t)
	{
		Apply(t);
	}

	protected abstract void Apply(float t);

	protected float Evaluate(float t)
	{
		return Curve != null ? Curve.Evaluate(t) : t;
	}

	private float DeltaTime
	{
		get { return IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime; }
	}

	private IEnumerator Play(float delay)
	{
		for (float waited = 0f; waited < delay; waited += DeltaTime)
		{
			yield return null;
		}
		for (float elapsed = 0f; elapsed < Duration; elapsed += DeltaTime)
		{
			Apply(elapsed / Duration);
			yield return null;
		}
		Apply(1f);
		IsPlaying = false;
		_tween = null;
	}
}
