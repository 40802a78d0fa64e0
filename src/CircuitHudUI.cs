/*
 * The circuit race's HUD: the start countdown, the race time, the best time, the split time at each
 * checkpoint with its difference to the best split, and the reset prompt.
 */
using UnityEngine;

public class CircuitHudUI : MonoBehaviour
{
	public CircuitCountdownUI CountdownUI;
	public CircuitTimeUI TimeUI;
	public CircuitTimeUI BestTimeUI;
	public CircuitTimeUI SplitTimeUI;
	public CircuitTimeUI SplitDifferenceUI;
	public CrackerCounterAnimator ResetUIAnimator;

	[SerializeField]
	private CrackerCounterAnimator _gripMeterAnimator;

	public void HideTimers(bool instant)
	{
		TimeUI.Conceal(instant);
		BestTimeUI.Conceal(instant);
		SplitTimeUI.Conceal(instant);
		SplitDifferenceUI.Conceal(instant);
	}

	public void HideResetUI(bool instant)
	{
		ResetUIAnimator.Conceal(instant);
	}

	public void HideGripMeter(bool instant)
	{
		if (_gripMeterAnimator != null)
		{
			_gripMeterAnimator.Conceal(instant);
		}
	}
}
