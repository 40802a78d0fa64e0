/*
 * Keeps a combo score that is banked into the committed score once a five-second combo timer runs
 * out, and drives gamepad rumble from combo activity. Execute must be called every frame, or the
 * timer, the banking and the motor decay never happen.
 */
using static GamepadVibration;
using ZenriVik;
using UnityEngine;

public class DemolishModeScoring : IGamepadVibrationTrigger
{
    private const float ComboTimeout = 5;

    private float _currentComboTimeout;

    public long CommitedScore { get; private set; }

    /// <summary>
    /// Share of the combo window still left, from 0 to 1; for example, 2.5 s left gives 0.5.
    /// </summary>
    public float CurrentComboTimeoutPercentage { get { return Mathf.Clamp01(_currentComboTimeout / ComboTimeout); } }

    public long Score
    {
        get { return CommitedScore + CurrentComboScore; }
    }

    public long CurrentComboScore
    {
        get
        {
            // For example, a base of 300 with a multiplier of 3 gives 900.
            return CurrentMultiplier * CurrentBaseScore;
        }
    }

    public long CurrentMultiplier { get; private set; }

    public long CurrentBaseScore { get; private set; }

    /// <summary>
    /// The points argument is not used. Each call raises the multiplier by one, refills the timer,
    /// and adds 0.25 to the low motor, up to 0.5.
    /// </summary>
    public void AddMultiplier(float points)
    {
        CurrentMultiplier++;

        _currentComboTimeout = ComboTimeout;

        LowFreqMotor = Mathf.Min(0.5f, LowFreqMotor + 0.25f);
    }

    public void AddScore(int score)
    {
        CurrentBaseScore += score;
        // This only restarts a timer that has run out; scoring during a combo does not extend it.
        if (_currentComboTimeout < 0)
        {
            _currentComboTimeout = ComboTimeout;
        }
    }

    public void Clear()
    {
        // The multiplier resets to 1, not 0, so a new combo's score equals its base score.
        CurrentMultiplier = 1;
        CommitedScore = CurrentBaseScore = 0;
        _currentComboTimeout = 0;
    }

    public void Execute()
    {
        // The combo uses scaled time, but the motor decays on unscaled time, so rumble still fades
        // when time is slowed or stopped.
        _currentComboTimeout -= Time.deltaTime;

        LowFreqMotor = Mathf.Max(0, LowFreqMotor - (Time.unscaledDeltaTime / 2));

        if (_currentComboTimeout < 0)
        {
            // Banks the combo and starts over. This runs every frame while the timer is negative,
            // adding zero once the base has been cleared.
            CommitedScore += CurrentComboScore;
            CurrentMultiplier = 1;
            CurrentBaseScore = 0;
            HighFreqMotor = 0;
        }
        else
        {
            // The high motor stays 0 while more than 2.5 s remain, then rises toward 1 as the
            // timer empties; 1.25 s left gives sqrt(0.5), about 0.71.
            HighFreqMotor = Mathf.Clamp01(Mathf.Pow(Mathf.Max(0, 1 - (_currentComboTimeout / (ComboTimeout / 2))), 0.5f));
        }
    }

    public float LowFreqMotor { get; private set; }

    public float HighFreqMotor { get; private set; }
}
