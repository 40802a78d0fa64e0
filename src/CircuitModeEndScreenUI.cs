/*
 * Circuit mode end screen. Its title stays hidden until SetLabelsToScores runs. That method either
 * shows the fail state, or lists five time tiers from the venue's circuit level asset beside the
 * player's time, picks the pun text from the graded time and animates the grading. The title is
 * shown again on both paths once the labels are set.
 */
using System;
using ZenriVik;
using UnityEngine;

public class CircuitModeEndScreenUI : EndScreen
{
    protected override void Start()
    {
        base.Start();
        Title.Title = EndScreenTitles.None;
        Title.Hide();
    }

    public void SetLabelsToScores(bool fail, float time)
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
            var circuitLevel = (CircuitModeLevelAsset)instance.GameModes[LTGameMode.Circuit, venue];

            // The closure captures time, so every criterion row's value text formats the same
            // finishing time.
            Func<string> textFunc = () => NumberX.ToShortTimeString(time);

            for(var i = 0; i < 5; i++)
            {
                var grade = (EGrades)(4 - i);
                var scoreForGrade = circuitLevel.Scoring.ScoreForGrade(grade);
                var timeTierText = UITextCustomLocalized.CreateParametrizedFunction("finishInXTimeOrLess", NumberX.ToShortTimeString(scoreForGrade));
                Grading.SetCriteriaValues(i, timeTierText, textFunc, 
                    circuitLevel.BeatTimeForGrade(time, grade));
            }

            Title.Title = EndScreenTitles.Toast;
            // gradeStrings is indexed by the grade's integer value, so its order has to follow
            // EGrades.
            _punText.Text = gradeStrings[(int)circuitLevel.GradeTime(time)];
            AnimateGrading();
        }

        Title.Show();
    }
}
