/*
 * Demolish mode end screen. It works like the circuit screen but grades a score instead of a time.
 * Five score tiers from the venue's demolish level asset are listed beside the player's score,
 * then the pun text for the graded score is shown and the grading is animated. On failure only the
 * fail title and text are set, and the title is shown on both paths.
 */
using System;
using ZenriVik;
using UnityEngine;

public class DemolishModeEndScreenUI : EndScreen
{
    public void SetLabelsToScores(bool fail, long score)
    {
        if(fail)
        {
            Grading.Initialize(Grading.Modes.Fail);
            Title.Title = EndScreenTitles.NotToast;
            _punText.Text = _failTextString;
        }
        else
        {
            Grading.Initialize(Grading.Modes.Success);

            var instance = LTGame.Instance;
            var venue = instance.Session.Level.LTVenue;
            var demolishLevel = (DemolishLevelAsset)instance.GameModes[LTGameMode.Demolish, venue];

            // N0 adds group separators and drops decimals, e.g. 12345 becomes 12,345 under an
            // English culture.
            Func<string> textFunc = () => score.ToString("N0");

            for(var i = 0; i < 5; i++)
            {
                // Rows run from grade value 4 down to 0, the same order the other mode screens
                // use.
                var grade = (EGrades)(4 - i);
                var scoreForGrade = demolishLevel.Scoring.ScoreForGrade(grade);
                var scoreTierText = UITextCustomLocalized.CreateParametrizedFunction("getAScoreOfXOrBetter",
                    scoreForGrade.ToString("N0"));
                Grading.SetCriteriaValues(i, scoreTierText, textFunc, 
                    demolishLevel.BeatScoreForGrade(score, grade));
            }
            
            Title.Title = EndScreenTitles.Toast;
            _punText.Text = gradeStrings[(int)demolishLevel.GradeScore(score)];
            AnimateGrading();
        }

        Title.Show();
    }

    protected override void Start()
    {
        base.Start();
        Title.Title = EndScreenTitles.None;
        Title.Hide();
    }
}
