/*
 * Fills in the cheese hunt end screen. On failure it puts the grading into fail mode and shows the
 * fail text. On success it builds five time-tier criteria from the venue's cheese level asset,
 * shows the pun text for the grade earned and starts the grading animation.
 */
using System;
using ZenriVik;

public class CheeseHuntEndScreen : EndScreen
{
    public override void SetLabelsToScores(bool fail)
    {
        if(fail)
        {
            Grading.Initialize(Grading.Modes.Fail);
            _punText.Text = _failTextString;
        }
        else
        {
            Grading.Initialize(Grading.Modes.Success);

            var time = GameManager.Instance.gameTimer;

            var instance = LTGame.Instance;
            var venue = instance.Session.Level.LTVenue;
            var cheeseLevel = (CheeseLevelAsset)instance.GameModes[LTGameMode.CheeseHunt, venue];

            Func<string> textFunc = () => NumberX.ToShortTimeString(time);

            // Row i shows grade 4 - i, so row 0 holds the grade with value 4 and row 4 the grade
            // with value 0. Each row pairs the par time with the player's time and with whether
            // that time beat it.
            for(var i = 0; i < 5; i++)
            {
                var grade = (EGrades)(4 - i);
                var scoreForGrade = cheeseLevel.ParTimeForGrade(grade);
                var timeTierText = UITextCustomLocalized.CreateParametrizedFunction("finishInXTimeOrLess",
                    NumberX.ToShortTimeString(scoreForGrade));
                Grading.SetCriteriaValues(i, timeTierText, textFunc,
                    cheeseLevel.BeatTimeForGrade(time, grade));
            }

            var cheeseGrade = LTScore.GetCheeseGradeFromTime(time, venue);
            _punText.Text = gradeStrings[(int)cheeseGrade];
            AnimateGrading();
        }
    }
}
