/*
 * Shows a hold-hint overlay whose GameObject is active only while it is shown or hiding. Awake
 * deactivates it. Show fades the backdrop in over 0.5 s and then slides both hand hints in. Hide
 * slides the left hand out, then the right 0.1 s later, waits 0.3 s, fades the backdrop out over
 * 0.5 s and then deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class ThumbHoldOverlayUI : MonoBehaviour {
	/// <summary>
	/// Stays true throughout the hide fade, because the object is deactivated only at the end of
	/// HideRoutine.
	/// </summary>
	public bool IsVisible {
		get { return gameObject.activeInHierarchy; }
	}

	public SlideUITweener LeftHandTweener;
	public SlideUITweener RightHandTweener;

	public CanvasGroup BackdropCanvasGroup;

	private Coroutine currentRoutine;

	[ExposedMethod("Show")]
	public string TestPlay = "Show";
	public void Show() {
		gameObject.SetActive(true);
		if(currentRoutine != null) {
			StopCoroutine(currentRoutine);
		}
		currentRoutine = StartCoroutine(ShowRoutine());
	}

	[ExposedMethod("Hide")]
	public string TestStop = "Hide";
	public void Hide() {
		// Coroutines cannot start on an inactive GameObject, so the object is activated before
		// HideRoutine starts.
		gameObject.SetActive(true);
		if(currentRoutine != null) {
			StopCoroutine(currentRoutine);
		}
		currentRoutine = StartCoroutine(HideRoutine());
	}

	private IEnumerator ShowRoutine() {
		BackdropCanvasGroup.alpha = 0f;
		float elapsedTime = 0f;
		// The loop runs until the elapsed time passes 0.5 s. Clamp01 keeps alpha at 1 when the
		// final frame overshoots.
		while(elapsedTime <= 0.5f) {
			elapsedTime += Time.deltaTime;
			float progressPct = Mathf.Clamp01(elapsedTime / 0.5f);
			BackdropCanvasGroup.alpha = progressPct;
			yield return null;
		}

		LeftHandTweener.SlideIn();
		RightHandTweener.SlideIn();
	}

	private IEnumerator HideRoutine() {
		gameObject.SetActive(true);

		LeftHandTweener.SlideOut();
		yield return new WaitForSeconds(0.1f);
		RightHandTweener.SlideOut();

		yield return new WaitForSeconds(0.3f);
		
		BackdropCanvasGroup.alpha = 1f;
		float elapsedTime = 0f;
		while(elapsedTime <= 0.5f) {
			elapsedTime += Time.deltaTime;
			float progressPct = Mathf.Clamp01(elapsedTime / 0.5f);
			BackdropCanvasGroup.alpha = 1f - progressPct;
			yield return null;
		}

		gameObject.SetActive(false);
	}

	private void Awake() {
		gameObject.SetActive(false);
	}
}
