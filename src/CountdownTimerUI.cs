/*
 * The HUD's level countdown: the remaining time, and a big number that pops each second during
 * the last five (its scale follows ScaleCurve over each second; DemolishModePlay drives it).
 */
using UnityEngine;

public class CountdownTimerUI : MonoBehaviour
{
	[SerializeField]
	private UITextUnlocalized _timeText;

	[SerializeField]
	private CrackerCounterAnimator _animator;

	public TextMeshUnlocalized FiveSecondsLeftCountdownText;

	public AnimationCurve ScaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);

	private float _time;

	public float Time
	{
		get { return _time; }
		set
		{
			_time = value;
			if (_timeText != null)
			{
				_timeText.Text = NumberX.ToShortTimeString(value);
			}
		}
	}

	public void Show(bool instant)
	{
		gameObject.SetActive(true);
		if (_animator != null)
		{
			_animator.Reveal(instant);
		}
	}

	public void Hide(bool instant)
	{
		if (FiveSecondsLeftCountdownText != null)
		{
			FiveSecondsLeftCountdownText.Enabled = false;
		}
		if (_animator != null)
		{
			_animator.Conceal(instant);
		}
	}
}
