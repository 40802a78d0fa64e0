/*
 * A full-screen black canvas group that fades in (to hide a teleport, a respawn or the screen behind
 * an end screen or menu) and out again. Fades run on unscaled time so they also work while the game
 * is paused; the callback runs once the fade is complete.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class TutorialBlackoutCanvas : MonoBehaviour
{
	public float BlackoutInTime = 0.5f;
	public float BlackoutStayTime = 0.5f;
	public float BlackoutOutTime = 0.5f;

	[SerializeField]
	private float _blackoutAlpha = 1f;

	private CanvasGroup _canvasGroup;
	private Coroutine _fade;

	private CanvasGroup Group
	{
		get
		{
			if (_canvasGroup == null)
			{
				_canvasGroup = GetComponent<CanvasGroup>();
			}
			return _canvasGroup;
		}
	}

	public bool IsShowing { get; private set; }

	public void FadeIn(Action onComplete = null)
	{
		IsShowing = true;
		Fade(_blackoutAlpha, BlackoutInTime, onComplete);
	}

	public void FadeOut(Action onComplete = null)
	{
		IsShowing = false;
		Fade(0f, BlackoutOutTime, onComplete);
	}

	public void ForceOn()
	{
		StopFade();
		IsShowing = true;
		gameObject.SetActive(true);
		Group.alpha = _blackoutAlpha;
		Group.blocksRaycasts = true;
	}

	private void Fade(float targetAlpha, float duration, Action onComplete)
	{
		StopFade();
		gameObject.SetActive(true);
		Group.blocksRaycasts = targetAlpha > 0f;
		_fade = StartCoroutine(FadeRoutine(targetAlpha, duration, onComplete));
	}

	private void StopFade()
	{
		if (_fade != null)
		{
			StopCoroutine(_fade);
			_fade = null;
		}
	}

	private IEnumerator FadeRoutine(float targetAlpha, float duration, Action onComplete)
	{
		float startAlpha = Group.alpha;
		float time = 0f;
		while (time < duration)
		{
			time += Time.unscaledDeltaTime;
			Group.alpha = Mathf.Lerp(startAlpha, targetAlpha, Mathf.Clamp01(time / duration));
			yield return null;
		}
		Group.alpha = targetAlpha;
		_fade = null;
		onComplete.SafeInvoke();
	}
}
