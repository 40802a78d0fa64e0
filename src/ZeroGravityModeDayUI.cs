/*
 * Fills a calendar day's zero-gravity panel for one venue. The details are shown only if the level
 * has been cleared in that mode. A cleared level gets its best-grade rating, time, fuel and
 * edibility plus its best time. HideDetailsWhileLocked shows the locked message instead.
 */
using UnityEngine;

public class ZeroGravityModeDayUI : MonoBehaviour, InteractableCalendarDayUI.ICalendarDayUIGameModeParameterSetter {
    [SerializeField] private GameObject _levelCompletionDetails;
    [SerializeField] private UITextLocalizer _levelNotCleared;
    [SerializeField] private UITextUnlocalized _bestScoreRatingValue;
    [SerializeField] private UITextUnlocalized _bestScoreTimeValue;
    [SerializeField] private UITextUnlocalized _bestScoreFuelValue;
    [SerializeField] private UITextCustomLocalized _bestScoreEdibilityValue;
    [SerializeField] private UITextUnlocalized _bestTimeValue;

    public void UpdateParameters(LTVenue ltVenue) {
        var levelCleared = LTProgress.HasLevelBeenCleared(ltVenue, LTGameMode.ZeroGravity);
        // When the level is not cleared, only the details are hidden; the message keeps its
        // previous key.
        _levelCompletionDetails.SetActive(levelCleared);
        if (levelCleared) {
            _levelNotCleared.SetStringKey("EMPTY_STRING");
            _bestScoreRatingValue.Text = Grades.GetRatingStringRepresentation(LTProgress.GetBestGradeForLevel(ltVenue, LTGameMode.ZeroGravity));
            _bestScoreTimeValue.Text = NumberX.ToShortTimeString(LTProgress.GetBestGradeFloatAttributeForLevel(ltVenue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGradeTime));
            // Fuel is shown with two decimals, so 12.5 becomes "12.50".
            _bestScoreFuelValue.Text = LTProgress.GetBestGradeFloatAttributeForLevel(ltVenue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGradeFuel).ToString("0.00");
            // The cast truncates, so a stored 99.6 shows as 99 percent.
            _bestScoreEdibilityValue.SetFunction(UITextCustomLocalized.CreatePercentageFunction((int)LTProgress.GetBestGradeFloatAttributeForLevel(ltVenue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestGradeEdibility)));
            _bestTimeValue.Text = NumberX.ToShortTimeString(LTProgress.GetBestGradeFloatAttributeForLevel(ltVenue, LTGameMode.ZeroGravity, LTPlaySessionAttribute.BestTime));
        }
    }

    public void HideDetailsWhileLocked() {
        _levelNotCleared.SetStringKey("lockedHC");
        _levelCompletionDetails.SetActive(false);
    }
}
