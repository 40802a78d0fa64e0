/*
 * Fills a calendar day's story-mode panel for one venue. For Epilogue it hides the details and
 * blanks the message. Otherwise the details are shown only if the level has been cleared, and a
 * cleared level gets its stored best-grade rating, time, edibility and deliciousness plus its best
 * time. HideDetailsWhileLocked shows the locked message instead.
 */
using UnityEngine;
using ZenriVik;

public class StoryModeDayUI : MonoBehaviour, InteractableCalendarDayUI.ICalendarDayUIGameModeParameterSetter {
    [SerializeField] private GameObject _levelCompletionDetails;
    [SerializeField] private UITextLocalizer _levelNotCleared;
    [SerializeField] private UITextUnlocalized _bestScoreRatingValue;
    [SerializeField] private UITextUnlocalized _bestScoreTimeValue;
    [SerializeField] private UITextCustomLocalized _bestScoreEdibilityValue;
    [SerializeField] private UITextUnlocalized _bestScoreDeliciousnessValue;
    [SerializeField] private UITextUnlocalized _bestTimeValue;

    public void UpdateParameters(LTVenue ltVenue) {
        // Epilogue returns before any progress lookup, so no clear state or scores are read for
        // it.
        if (ltVenue == LTVenue.Epilogue) {
            _levelCompletionDetails.SetActive(false);
            _levelNotCleared.SetStringKey("EMPTY_STRING");
            return;
        }

        var levelCleared = LTProgress.HasLevelBeenCleared(ltVenue, LTGameMode.Story);
        // When the level is not cleared, only the details are hidden; the message keeps whatever
        // key it already had.
        _levelCompletionDetails.SetActive(levelCleared);
        
        if (levelCleared) {
            _levelNotCleared.SetStringKey("EMPTY_STRING");

            _bestScoreRatingValue.Text = Grades.GetRatingStringRepresentation(LTProgress.GetBestGradeForLevel(ltVenue, LTGameMode.Story));
            _bestScoreTimeValue.Text = NumberX.ToShortTimeString(LTProgress.GetBestGradeFloatAttributeForLevel(ltVenue, LTGameMode.Story, LTPlaySessionAttribute.BestGradeTime));
            // The cast truncates, so a stored 87.9 shows as 87 percent.
            _bestScoreEdibilityValue.SetFunction(UITextCustomLocalized.CreatePercentageFunction((int)LTProgress.GetBestGradeFloatAttributeForLevel(ltVenue, LTGameMode.Story, LTPlaySessionAttribute.BestGradeEdibility)));
            // Two decimals are kept; a value of 3.14159 shows as "3.14".
            _bestScoreDeliciousnessValue.Text = LTProgress.GetBestGradeFloatAttributeForLevel(ltVenue, LTGameMode.Story, LTPlaySessionAttribute.BestGradeDeliciousness).ToString("0.00");
            
            _bestTimeValue.Text = NumberX.ToShortTimeString(LTProgress.GetBestGradeFloatAttributeForLevel(ltVenue, LTGameMode.Story, LTPlaySessionAttribute.BestTime));
        }
    }

    public void HideDetailsWhileLocked() {
        _levelNotCleared.SetStringKey("lockedHC");
        _levelCompletionDetails.SetActive(false);
    }
}
