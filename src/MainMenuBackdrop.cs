/*
 * Fades the background overlay in or out over a given duration, or sets its opacity directly.
 */
using UnityEngine;

public class MainMenuBackdrop : MonoBehaviour 
{
	public FullScreenOverlay SmearOverlay;
	public SlideUITweener SmearTweener;
	public FullScreenOverlay Background;

	public void SetBackgroundOpacity(float value)
	{
		Background.Opacity = value;
	}

	public void Show(float duration)
	{
		Background.FadeIn(duration);
	}

	public void Hide(float duration)
	{
		Background.FadeOut(duration);
	}
}
