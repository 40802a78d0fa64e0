/*
 * Fills the pause menu's goal labels with the current level's targets. Each Set…Goals method casts
 * the current level asset to its mode's type, clears the list with Begin, adds one localized line
 * per target with Add, and then writes the lines to the labels with Show. When the cast fails, no
 * lines are added, so every label is blanked.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;

/// <summary>
/// The "Goals" tab of the pause menu: lists what the current level asks for, from its level asset, in the
/// current locale.
/// </summary>
public class GoalsSubmenu : MonoBehaviour
{
    [SerializeField]
    private List<Text> _goalLabels = new List<Text>();

    /// <summary>
    /// Rebuilt by each Set…Goals call; Goals hands out this same list rather than a copy.
    /// </summary>
    private readonly List<string> m_goals = new List<string>();

    public IList<string> Goals
    {
        get { return m_goals; }
    }

    public void HideIfTutorial()
    {
        var level = LTGame.Instance.CurrentLevel;
        // The menu stays visible when there is no current level; it is hidden only for a
        // tutorial-venue level.
        gameObject.SetActive(level == null || level.Venue != LTVenue.Tutorial);
    }

    public void SetStoryGoals()
    {
        var level = LTGame.Instance.Levels.Current as StoryLevelAsset;
        Begin();
        if (level != null)
        {
            Add("finishInXTimeOrLess", NumberX.ToShortTimeString(level.ScoreParTimeInSeconds));
            Add("finishWithXEdibilityOrBetter", level.EdibilityThreshold);
            Add("achieveXToastQualityOrBetter", level.ToastQualityThreshold);
        }
        Show();
    }

    public void SetCheeseHuntGoals()
    {
        var level = LTGame.Instance.Levels.Current as CheeseLevelAsset;
        Begin();
        if (level != null)
        {
            // Cheese hunt shows a single goal: the par time for an A grade, formatted as a short
            // time.
            Add("finishInXTimeOrLess", NumberX.ToShortTimeString(level.ParTimeForGrade(EGrades.A)));
        }
        Show();
    }

    public void SetDemolishGoals(long score)
    {
        var level = LTGame.Instance.Levels.Current as DemolishLevelAsset;
        Begin();
        if (level != null)
        {
            // The A-grade score is formatted with the invariant culture, so it carries no
            // culture-specific group separators.
            Add("getAScoreOfXOrBetter", level.Scoring.ScoreForGrade(EGrades.A).ToString(CultureInfo.InvariantCulture));
        }
        Show();
    }

    public void SetCircuitGoals(float raceTimer)
    {
        var level = LTGame.Instance.Levels.Current as CircuitModeLevelAsset;
        Begin();
        if (level != null)
        {
            Add("finishInXTimeOrLess", NumberX.ToShortTimeString(level.Scoring.ScoreForGrade(EGrades.A)));
        }
        Show();
    }

    public void SetZeroGravityGoals()
    {
        var level = LTGame.Instance.Levels.Current as ZeroGravityModeLevelAsset;
        Begin();
        if (level != null)
        {
            Add("finishInXTimeOrLess", NumberX.ToShortTimeString(level.ScoreParTimeInSeconds));
            Add("finishWithXEdibilityOrBetter", level.EdibilityThreshold);
            Add("useXFuelOrLess", level.FuelThreshold.ToString("F0", CultureInfo.InvariantCulture));
        }
        Show();
    }

    public void SetMay4thGoals()
    {
        var level = LTGame.Instance.Levels.Current as May4thLevelAsset;
        Begin();
        if (level != null)
        {
            Add("finishInXTimeOrLess", NumberX.ToShortTimeString(level.May4thParTime));
            Add("shootDownXRyeFighters", level.May4thDeadRyeFightersThreshold.ToString(CultureInfo.InvariantCulture));
            Add("destroyXTurrets", level.May4thDeadTurretsThreshold.ToString(CultureInfo.InvariantCulture));
            Add("xAccuracyOrBetter", level.May4thAccuracyThreshold);
        }
        Show();
    }

    public void SetTF2Goals()
    {
        var level = LTGame.Instance.Levels.Current as PointToPointModeLevelAsset;
        Begin();
        if (level != null)
        {
            Add("finishInXTimeOrLess", NumberX.ToShortTimeString(level.ScoreParTimeInSeconds));
            Add("finishWithXEdibilityOrBetter", level.EdibilityThreshold);
        }
        Show();
    }

    private void Begin()
    {
        m_goals.Clear();
    }

    private void Add(string key, object value)
    {
        // The localized text is a format string whose {0} receives the value. Values passed as
        // numbers, such as the thresholds, are formatted with the current culture; the callers
        // pre-format the others as strings.
        m_goals.Add(string.Format(LocalizationService.Localize(key), value));
    }

    private void Show()
    {
        for (int i = 0; i < _goalLabels.Count; i++)
        {
            // Labels beyond the goal count are blanked, so lines from an earlier call don't
            // linger. For example, 3 goals on 4 labels leaves the fourth empty. Goals beyond the
            // label count are not shown.
            _goalLabels[i].text = i < m_goals.Count ? m_goals[i] : string.Empty;
        }
    }
}
