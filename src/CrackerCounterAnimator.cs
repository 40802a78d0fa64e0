/*
 * Slides the counter panel in or out through the tweener, using the configured show or hide
 * duration, or zero when instant is requested.
 */
using UnityEngine;

public class CrackerCounterAnimator : MonoBehaviour {
	[SerializeField]
	private SlideUITweener _tweener;
	[SerializeField]
	private float _showDuration;
	[SerializeField]
	private float _hideDuration;

	public void Reveal(bool instant = false) {
		_tweener.SlideIn(instant ? 0 : _showDuration);
	}

	public void Conceal(bool instant = false) {
		_tweener.SlideOut(instant ? 0 : _hideDuration);
	}
}
