/*
 * One time readout of the circuit race's HUD (race, best, split or split difference), slid in and
 * out by its animator.
 */
using UnityEngine;

public class CircuitTimeUI : MonoBehaviour
{
	[SerializeField]
	private UITextUnlocalized _text;

	[SerializeField]
	private CrackerCounterAnimator _animator;

	private float _time;

	public float Time
	{
		get { return _time; }
		set
		{
			_time = value;
			_text.Text = NumberX.ToShortTimeString(value);
		}
	}

	public void Reveal(bool instant)
	{
		_animator.Reveal(instant);
	}

	public void Conceal(bool instant)
	{
		_animator.Conceal(instant);
	}
}
