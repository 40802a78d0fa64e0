/*
 * Fills the shared end screen after a point-to-point run. A failure shows the fail layout and lose
 * title. An active invincibility cheat shows the marmalade layout with the Shiny pun. Otherwise it
 * fills the five rows with time, edibility, grip, mine and teleport checks against the venue's
 * level asset, sets the pun from the computed grade and starts the grading animation.
 */
using System;
using ZenriVik;
using ZenriVik.Server.Auth;
using UnityEngine;

public class PointToPointEndScreenUI : EndScreen
{
	public void SetLabelsToScores(bool fail, bool noMinesDetonated, bool teleportedBread)
	{
		LTGame game = LTGame.Instance;

        if (fail)
		{
			Grading.Initialize(Grading.Modes.Fail);
			Title.Title = EndScreenTitles.NotToast;
			_punText.Text = _failTextString;
		}
		else if (game.Bread.InvincibilityCheat)
		{
			Grading.Initialize(Grading.Modes.MagicMarmalade);

			_punText.Text = gradeStrings[(int) EGrades.Shiny];
		}
		else
		{
			Grading.Initialize(Grading.Modes.Success);

			BreadControl bread = game.Bread;

			// Truncated to int, so 79.9 counts as 79 for both the display and the threshold check.
			var ediblePercentage = (int) bread.health.edibility.Percent;
            var timeInSeconds = GameManager.Instance.gameTimer;
			// The grip criterion is achieved only with zero grip losses.
			var firstAttempt = bread.GripLosses == 0;

			LTVenue venue = game.Session.Level.LTVenue;
			var asset = (PointToPointModeLevelAsset) game.GameModes[LTGameMode.PointToPoint, venue];

            var timeCriteriaLabel = UITextCustomLocalized.CreateParametrizedFunction("finishInXTimeOrLess", NumberX.ToShortTimeString(asset.ScoreParTimeInSeconds));
            // The display reads the timer again each time the text is evaluated, while the
            // achieved check uses the value captured above.
            var timeCriteriaValue = new Func<string>(() => NumberX.ToShortTimeString(GameManager.Instance.gameTimer));

			Grading.SetCriteriaValues(0, timeCriteriaLabel, timeCriteriaValue, asset.BeatParTime(timeInSeconds));

			var ediblePercentageCriteriaLabel = UITextCustomLocalized.CreateParametrizedFunction("finishWithXEdibilityOrBetter", asset.EdibilityThreshold);
			var ediblePercentageCriteriaValue = UITextCustomLocalized.CreatePercentageFunction(ediblePercentage);

			Grading.SetCriteriaValues(1, ediblePercentageCriteriaLabel, ediblePercentageCriteriaValue, asset.BeatEdibilityThreshold(ediblePercentage));

			var gripOrBalance = UITextCustomLocalized.CreateStringKeyFunction("neverRunOutOfGrip");
			// Rows 2 to 4 show no value text, so GradingCriteria gives their labels the wider
			// width.
			var unexpectedFunction = new Func<string>(() => string.Empty);

			Grading.SetCriteriaValues(2, gripOrBalance, unexpectedFunction, firstAttempt);

			var minesDetonatedCriteriaLabel = UITextCustomLocalized.CreateStringKeyFunction("noMinesDetonated");
			Grading.SetCriteriaValues(3, minesDetonatedCriteriaLabel, unexpectedFunction, noMinesDetonated);

            var teleportedCriterialLabel = UITextCustomLocalized.CreateStringKeyFunction("teleportedBread");
            Grading.SetCriteriaValues(4, teleportedCriterialLabel, unexpectedFunction, teleportedBread);
            // The grade is computed apart from the row results, and its integer value indexes
            // gradeStrings.
            EGrades calculatedGrade = LTScore.CalculateTf2Grade(venue, timeInSeconds, ediblePercentage, noMinesDetonated, teleportedBread, firstAttempt, ZenriVik.LTGame.Instance.Bread.InvincibilityCheat);
            _punText.Text = gradeStrings[(int) calculatedGrade];
            AnimateGrading();
        }
    }
}
