/*
 * Fills the end-of-run grading panel for zero-gravity levels. On failure it only sets fail mode
 * and the fail text. On success it picks either the regular zero-gravity criteria or the
 * space-battle criteria and fills five rows. Each row gets a localized goal, a function that
 * produces the achieved value and whether the goal was met. It then sets the headline grade text
 * and starts the grading animation. Values come from the game manager, the bread's components and
 * the current venue's level asset.
 */
using UnityEngine;


using Sys = System;

public class ZeroGEndScreen : EndScreen
{
    public override void SetLabelsToScores( bool fail )
    {
        if( fail )
        {
            Grading.Initialize( Grading.Modes.Fail );
            _punText.Text = _failTextString;
        }
        else
        {
            Grading.Initialize( Grading.Modes.Success );
            if( ZenriVik.LTGame.Instance.InSpaceBattle )
            {
                SetMay4thScoreLabels();
            }
            else
            {
                SetZeroGScoreLabels();
            }

            AnimateGrading();
        }
    }

    private void SetZeroGScoreLabels()
    {
        int edibility = (int)GameManager.Instance.breadHealth.edibility.Percent;
        var game = ZenriVik.LTGame.Instance;
        var bread = game.Bread;
        // Scaled to a whole percentage with truncation, so 0.734 becomes 73.
        int toastQuality = (int)( 100f * bread.health.ToastQuality );
        float finishTime = GameManager.Instance.gameTimer;
        var venue = game.Session.Level.LTVenue;
        var levelAsset = (ZeroGravityModeLevelAsset)game.GameModes[ LTGameMode.ZeroGravity, venue ];
        float remainingFuel = bread.GetComponent<BreadZeroGThrustersController>().Fuel;

        Sys.Func<string> finishInXTimeOrLess = UITextCustomLocalized.CreateParametrizedFunction( 
            "finishInXTimeOrLess", 
            NumberX.ToShortTimeString( levelAsset.EasyParTime ) );
        // Reads the timer again when invoked rather than using the finishTime captured above.
        Sys.Func<string> finishTimeFunc = () => NumberX.ToShortTimeString( GameManager.Instance.gameTimer );
        Grading.SetCriteriaValues( 0, finishInXTimeOrLess, finishTimeFunc, levelAsset.BeatEasyParTime( finishTime ) );

        Sys.Func<string> finishWithXEdibilityOrBetter = UITextCustomLocalized.CreateParametrizedFunction(
            "finishWithXEdibilityOrBetter",
            levelAsset.EdibilityThreshold );
        Sys.Func<string> edibilityFunc = UITextCustomLocalized.CreatePercentageFunction( edibility );
        Grading.SetCriteriaValues( 1, finishWithXEdibilityOrBetter, edibilityFunc, levelAsset.BeatEdibilityThreshold( edibility ) );

        Sys.Func<string> achieveXToastQualityOrBetter = UITextCustomLocalized.CreateParametrizedFunction(
            "achieveXToastQualityOrBetter",
            levelAsset.ToastQualityThreshold );
        Sys.Func<string> toastQualityFunc = UITextCustomLocalized.CreatePercentageFunction( toastQuality );
        Grading.SetCriteriaValues( 2, achieveXToastQualityOrBetter, toastQualityFunc, levelAsset.BeatToastQualityThreshold( toastQuality ) );
        
        // When the fuel goal is met, the real remaining fuel is shown. Otherwise the shown value
        // is raised to at least 0.1 above the threshold: with a threshold of 2.0 and 1.5
        // remaining, it shows "2.1".
        bool showHalfFuel = levelAsset.BeatFuelThreshold( remainingFuel );
        float hudFuel = showHalfFuel ? remainingFuel : Mathf.Max( remainingFuel, levelAsset.FuelThreshold + 0.1f );
        string fuelStr = hudFuel.ToString( "0.0" );
        Sys.Func<string> useXFuelOrLess = UITextCustomLocalized.CreateParametrizedFunction( 
            "useXFuelOrLess", 
            levelAsset.FuelThreshold );
        Sys.Func<string> fuelFunc = () => fuelStr;
        Grading.SetCriteriaValues( 3, useXFuelOrLess, fuelFunc, showHalfFuel );

        // Row 4 reuses the time goal text but is judged against the level's score par time instead
        // of the easy par time.
        Sys.Func<string> finishInXTimeOrLessRaceMap = UITextCustomLocalized.CreateParametrizedFunction(
            "finishInXTimeOrLess",
            NumberX.ToShortTimeString( levelAsset.ScoreParTimeInSeconds ) );
        Sys.Func<string> finishTimeFuncRaceMap = () => NumberX.ToShortTimeString( GameManager.Instance.gameTimer );
        Grading.SetCriteriaValues( 4, finishInXTimeOrLessRaceMap, finishTimeFuncRaceMap, levelAsset.BeatParTime( finishTime ) );

        // The headline grade is computed separately by LTScore from the same raw values, and its
        // enum value indexes gradeStrings.
        EGrades grade = LTScore.GetZeroGravityGrade( venue, finishTime, edibility, toastQuality, remainingFuel );
        _punText.Text = gradeStrings[ (int)grade ];
    }

    private void SetMay4thScoreLabels()
    {
        int edibility = (int)GameManager.Instance.breadHealth.edibility.Percent;

        var game = ZenriVik.LTGame.Instance;
        var bread = game.Bread;
        // Takes the first countdown timer in the scene; its result is used unchecked, so one must
        // exist.
        var timer = Object.FindObjectOfType<May4thCountdownTimer>();

        // Whether the time goal is met is judged from the countdown's elapsed time, while the
        // displayed time reads the game manager's timer.
        float finishTime = timer.ElapsedTime();

        var shipControl = bread.GetComponent<PlayerShipControlWithRoll>();
        int deadRyeFighters = shipControl.RyeFightersKilled;
        int deadTurrets = shipControl.TurretsKilled;
        float accuracy = shipControl.Accuracy;

        var venue = game.Session.Level.LTVenue;
        // Space-battle levels are looked up under the zero-gravity mode slot but cast to a
        // different asset type.
        var levelAsset = (May4thLevelAsset)game.GameModes[ LTGameMode.ZeroGravity, venue ];

        bool[] conditionsMet = new bool[5];

        Sys.Func<string> finishInXTimeOrLess = UITextCustomLocalized.CreateParametrizedFunction(
            "finishInXTimeOrLess",
            NumberX.ToShortTimeString( levelAsset.May4thParTime ) );
        Sys.Func<string> finishTimeFunc = () => NumberX.ToShortTimeString( GameManager.Instance.gameTimer );

        // Ties count as met: the time may equal par, and each other value may equal its threshold.
        conditionsMet[0] = finishTime <= levelAsset.May4thParTime;
        Grading.SetCriteriaValues( 0, finishInXTimeOrLess, finishTimeFunc, conditionsMet[0] );

        Sys.Func<string> finishWithXEdibilityOrBetter = UITextCustomLocalized.CreateParametrizedFunction(
            "finishWithXEdibilityOrBetter",
            levelAsset.May4thEdibilityThreshold );
        Sys.Func<string> edibilityFunc = UITextCustomLocalized.CreatePercentageFunction( edibility );
        conditionsMet[1] = edibility >= levelAsset.May4thEdibilityThreshold;
        Grading.SetCriteriaValues( 1, finishWithXEdibilityOrBetter, edibilityFunc, conditionsMet[1] );

        Sys.Func<string> killXRyeFighters = UITextCustomLocalized.CreateParametrizedFunction(
            "shootDownXRyeFighters",
            levelAsset.May4thDeadRyeFightersThreshold );
        Sys.Func<string> killRyeFightersFunc = () => deadRyeFighters.ToString( "0" );
        conditionsMet[2] = deadRyeFighters >= levelAsset.May4thDeadRyeFightersThreshold;
        Grading.SetCriteriaValues( 2, killXRyeFighters, killRyeFightersFunc, conditionsMet[2] );

        Sys.Func<string> destroyXTurrets = UITextCustomLocalized.CreateParametrizedFunction(
            "destroyXTurrets",
            levelAsset.May4thDeadTurretsThreshold );
        Sys.Func<string> killTurretsFunc = () => deadTurrets.ToString( "0" );
        conditionsMet[3] = deadTurrets >= levelAsset.May4thDeadTurretsThreshold;
        Grading.SetCriteriaValues( 3, destroyXTurrets, killTurretsFunc, conditionsMet[3] );

        // Accuracy is scaled by 100 before the comparison, so 0.82 becomes 82 against a threshold
        // of 80.
        conditionsMet[4] = (accuracy*100f) >= levelAsset.May4thAccuracyThreshold;
        float accPercent = accuracy * 100f;
        Sys.Func<string> accuracyXOrBetter = UITextCustomLocalized.CreateParametrizedFunction(
            "xAccuracyOrBetter",
            levelAsset.May4thAccuracyThreshold.ToString("0"));
        Sys.Func<string> accuracyFunc = UITextCustomLocalized.CreatePercentageFunction( accPercent );
        Grading.SetCriteriaValues( 4, accuracyXOrBetter, accuracyFunc, conditionsMet[4] );

        // Counts down once per met condition, so the index is the number of misses: all five met
        // gives gradeStrings[0] and none met gives gradeStrings[5], which requires at least six
        // entries.
        int conditionsMetTotal = 5;
        for( int i = 0; i < 5; ++i )
        {
            if( conditionsMet[i] )
            {
                conditionsMetTotal -= 1;
            }
        }

        _punText.Text = gradeStrings[conditionsMetTotal];
    }
}
