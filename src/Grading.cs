/*
 * Drives the grade panel of an end screen. It creates five criterion rows, sets up a marmalade,
 * fail or success layout, and on success animates each row's tickbox in turn, stepping the shown
 * grade down one enum value for each achieved criterion. Callers must run
 * InstantiateCriteriaPrefab before Initialize, fill the rows with SetCriteriaValues, then call
 * Animate once. A second Animate throws until Initialize resets the state. The current grade is
 * shared by ShowGrade, the animation coroutine and SkipAnimation, and its integer value indexes
 * _grades.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using UnityEngine;

public class Grading : MonoBehaviour
{
	public enum Modes
	{
		MagicMarmalade,
		Success,
		Fail
	}

    private enum State
	{
		Marmalade,
		ReadyToAnimate,
		Fail,
		NonInitialized,
		Animating,
		WaitingForReset
	}

    [SerializeField]
    private GameObject _magicMarmalade;

	[SerializeField]
	private GameObject _gradesParent;

	[SerializeField]
	private GameObject[] _grades;

	[SerializeField]
	private RectTransform[] _gradeCriteriaParents;

	[SerializeField]
	private GradingCriteria _gradingCriteriaPrefab;

    /// <summary>
    /// Fixed at five rows. Index i is parented under _gradeCriteriaParents[i], so that array needs
    /// at least five entries.
    /// </summary>
    private readonly GradingCriteria[] _criteria = new GradingCriteria[5];

	[SerializeField]
	private float _eachCriteriaDurationSeconds;

	[SerializeField]
	private float _pauseBetweenEachCriteria;

	private State _state = State.NonInitialized;

	private EGrades _currentGrade = EGrades.F;

	public EGrades CurrentGrade
	{
		get
		{
			return _currentGrade;
		}
	}

    public void InstantiateCriteriaPrefab()
    {
        Func<string> unexpectedFunction = () => string.Empty;
        // A non-null first row means the rows were already created, and creating them again only
        // logs a warning.
        if (_criteria[0] == null) {
            for (int i = 0; i < _criteria.Length; ++i) {
                _criteria[i] = Instantiate(_gradingCriteriaPrefab);
                // New rows start with empty label and value text and as not achieved.
                _criteria[i].SetValues(unexpectedFunction, unexpectedFunction, false);
                RectTransform t = (RectTransform)_criteria[i].transform;
                t.SetParent(_gradeCriteriaParents[i], false);
            }
        }
		else {
			Debug.LogWarning("Grading: trying to instantiate Criteria prefab multiple times");
		}
    }

	public void Initialize(Modes mode)
    {
        // Rows are visible only in Success mode. In every mode each row's tickbox progress is
        // reset to 0.
        bool visible = mode == Modes.Success;
        foreach (var c in _criteria) {
            c.gameObject.SetActive(visible);
            c.SetCriteriaTickboxDisplayAnimationProgress(0);
        }

        _magicMarmalade.SetActive(mode == Modes.MagicMarmalade);
		_gradesParent.SetActive(mode != Modes.MagicMarmalade);

		// Success starts from Unknown, and the animation lowers the grade from there.
		ShowGrade(mode == Modes.Fail ? EGrades.Failed : EGrades.Unknown);
		switch (mode) {
            case Modes.MagicMarmalade:
                _state = State.Marmalade;
                break;
            case Modes.Fail:
				_state = State.Fail;
				break;
			case Modes.Success:
				_state = State.ReadyToAnimate;
				break;
			default:
				throw new Exception("Unknown mode \"" + mode + "\"");
		}
	}

    public void SetCriteriaValues(int criteriaPosition, Func<string> label, Func<string> value, bool achieved)
    {
        _criteria[criteriaPosition].SetValues(label, value, achieved);
    }

    public void SetCriteriaTickboxDisplayAnimationProgress(int criteriaPosition, float progress)
    {
        _criteria[criteriaPosition].SetCriteriaTickboxDisplayAnimationProgress(progress);
    }

    private void ShowGrade(EGrades grade)
	{
		foreach (var o in _grades)
			o.SetActive(false);

        _currentGrade = grade;
        // The grade's integer value is the index into _grades, so _grades needs an entry for every
        // grade value that can be reached.
        _grades[(int) grade].SetActive(true);
	}

	public void Animate(Action callback)
	{
		if (_state != State.ReadyToAnimate)
			throw new Exception("Trying to start another animation but state is \"" + _state + "\"");

		_state = State.Animating;

		StartCoroutine(DoAnimation(callback));
	}

	public void SkipAnimation()
	{
		StopAllCoroutines();
		// Skipping restarts from E and steps down once per achieved row, so three achieved rows
		// end three enum steps below E. _state stays Animating and the Animate callback is not run
		// here.
		_currentGrade = EGrades.E;
		foreach (var c in _criteria) {
			c.SetCriteriaTickboxDisplayAnimationProgress(1.0f);

			if (c.Achieved) {
				_currentGrade--;
				ShowGrade(_currentGrade);
			}
		}
	}

	private IEnumerator DoAnimation(Action callback)
	{
		// One-second unscaled pause before the first row starts.
		yield return StartCoroutine(WaitForSecondsUnscaled(1.0f));

		foreach (var c in _criteria)
		{
			float timer;

			timer = 0f;

			do
            {
                yield return null;
                // Each frame adds frame time divided by the duration. With a duration of 0.5
                // seconds, the tick reaches 1 after about half a second.
                timer += Time.unscaledDeltaTime/_eachCriteriaDurationSeconds;
				c.SetCriteriaTickboxDisplayAnimationProgress(timer);
			}
			while (timer < 1);

			if (c.Achieved)
			{
				// Each achieved row lowers the grade by one enum step from the current grade.
				EGrades newGrade = _currentGrade - 1;
				ShowGrade(newGrade);
			}

            // timer is not reset, so this loop runs a single frame with progress already at or
            // above 1.
            do {
                yield return null;
                timer += Time.unscaledDeltaTime/_eachCriteriaDurationSeconds;
                c.SetCriteriaTickboxDisplayAnimationProgress(timer);
            } while (timer < 1);

			yield return StartCoroutine(WaitForSecondsUnscaled(_pauseBetweenEachCriteria));
		}

		_state = State.WaitingForReset;

		callback();
	}

	/// <summary>
	/// Waits in unscaled time, so it keeps counting while paused. It always waits at least one
	/// frame, even for 0.
	/// </summary>
	private static IEnumerator WaitForSecondsUnscaled(float time)
	{
		float timer;

		timer = 0f;
		do
		{
			yield return null;
			timer += Time.unscaledDeltaTime;
		}
		while (timer < time);
	}
}
