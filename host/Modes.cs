using UnityEngine;
using ZenriVik;

namespace Host
{
    /// <summary>
    /// What a level's scene holds for its game mode besides the bread: the cheese slices of a hunt, ...
    /// </summary>
    public static class Modes
    {
        public static void BuildLevelContents(GameObject levelObject, Level level, LTGameMode mode)
        {
            switch (mode)
            {
                case LTGameMode.CheeseHunt:
                    BuildCheeseHunt(levelObject, level);
                    break;
                case LTGameMode.Demolish:
                    BuildDemolish(levelObject);
                    break;
            }
        }

        /// <summary>
        /// The boot scene's parts of the modes other than the story: the HUD's rampage display and countdown, and
        /// what each mode's play state is wired to (its end screen and prefabs).
        /// </summary>
        public static void BuildModeUI(GameObject root, LTGame game)
        {
            var hud = game.HUDView.gameObject;
            var rampage = Boot.UIChild(hud, "Rampage HUD");
            var rampageHud = game.HUDView.RampageHUD = Boot.Add<RampageHudUI>(rampage);
            rampageHud._animator = Boot.Add<Animator>(rampage);
            Boot.Set(rampageHud, "_rampageComboTimeBar", Boot.UIChild(Boot.UIChild(rampage, "TimeBar"), "Combo Time").GetComponent<RectTransform>());
            rampageHud.RampageCommitedScore = MultiplyDisplay(rampage, "Commited Score");
            rampageHud.RampageComboBaseScore = MultiplyDisplay(rampage, "Combo Base Score");
            var multiply = Boot.UIChild(rampage, "Multiplier");
            rampageHud.RampageMultiply = Boot.Add<RampageScoreUI>(multiply);
            var multiplyDigits = Boot.UIChild(multiply, "Digits");
            Boot.Set(rampageHud.RampageMultiply, "_layoutGroup", Boot.Add<UnityEngine.UI.HorizontalLayoutGroup>(multiplyDigits));
            var digitText = Boot.Prefab<UITextUnlocalized>("Rampage Digit Text");
            Boot.Add<UnityEngine.UI.Text>(digitText.gameObject);
            Boot.Add<UnityEngine.UI.Outline>(digitText.gameObject);
            for (int i = 0; i < 3; i++)
            {
                var digit = Boot.UIChild(multiplyDigits, "Digit " + i);
                var scoreDigit = Boot.Add<RampageScoreDigit>(digit);
                Boot.Set(scoreDigit, "_layoutElement", Boot.Add<UnityEngine.UI.LayoutElement>(digit));
                Boot.Set(scoreDigit, "_textPrefab", digitText);
            }

            var countdown = Boot.UIChild(rampage, "Countdown");
            var timer = rampageHud.CountdownTimer = game.HUDView.CountdownTimer = Boot.Add<CountdownTimerUI>(countdown);
            Boot.Set(timer, "_timeText", Label(countdown, "Time"));
            Boot.Set(timer, "_animator", Boot.Add<CrackerCounterAnimator>(countdown));
            Boot.Set(timer.GetComponent<CrackerCounterAnimator>(), "_tweener", Boot.Add<SlideUITweener>(countdown));
            timer.FiveSecondsLeftCountdownText = Boot.Add<TextMeshUnlocalized>(Boot.Child(countdown, "Five Seconds Left"));

            var grades = Boot.UIChild(rampage, "Grades");
            rampageHud.Grades = Boot.Add<RampageGradesUI>(grades);
            foreach (var grade in new[] { "APlus", "A", "B", "C", "D", "E", "F" })
            {
                var gradeObject = Boot.UIChild(grades, grade);
                var gradeUI = Boot.Add<RampageGradeUI>(gradeObject);
                gradeUI.Background = Boot.Add<UnityEngine.UI.Image>(Boot.UIChild(gradeObject, "Background"));
                gradeUI.GradeGraphic = Boot.Add<UnityEngine.UI.Image>(Boot.UIChild(gradeObject, "Grade"));
                gradeUI.GradeActualPctFill = Boot.Add<UnityEngine.UI.Image>(Boot.UIChild(gradeObject, "Actual Fill"));
                gradeUI.GradeIncrementPctFill = Boot.Add<UnityEngine.UI.Image>(Boot.UIChild(gradeObject, "Increment Fill"));
                typeof(RampageGradesUI).GetField("Grade" + grade).SetValue(rampageHud.Grades, gradeUI);
            }

            var demolishPlay = game.GameLogic.DemolishModePlayState;
            var demolishEnd = Boot.EndScreen<DemolishEndLevelController, DemolishModeEndScreenUI>(root, "Demolish End Screen");
            demolishEnd.EndScreenUI = demolishEnd.GetComponentInChildren<DemolishModeEndScreenUI>(true);
            Boot.Set(demolishPlay, "_endLevelController", demolishEnd);
            Boot.Set(demolishPlay, "_dropPrefab", ScoreDrop("Score Drop"));
            Boot.Set(demolishPlay, "_multiplierDropPrefab", ScoreDrop("Multiplier Drop"));
        }

        private static RampageScoreDrop ScoreDrop(string name)
        {
            var drop = Boot.Prefab<RampageScoreDrop>(name);
            Boot.Set(drop, "_textMesh", Boot.Add<TextMeshUnlocalized>(drop.gameObject));
            Boot.Set(drop, "m_rigidbody", Boot.Add<Rigidbody>(drop.gameObject));
            return drop;
        }

        /// <summary>
        /// A score shown in spinning digits over a backdrop.
        /// </summary>
        private static RampageMultiplyUI MultiplyDisplay(GameObject parent, string name)
        {
            var display = Boot.UIChild(parent, name);
            var ui = Boot.Add<RampageMultiplyUI>(display);
            ui.Backdrop = Boot.Add<UnityEngine.UI.Image>(Boot.UIChild(display, "Backdrop"));
            var digits = Boot.UIChild(display, "Digits");
            Boot.Set(ui, "_layoutGroup", Boot.Add<UnityEngine.UI.HorizontalLayoutGroup>(digits));
            for (int i = 0; i < 9; i++)
            {
                var digitObject = Boot.UIChild(digits, "Digit " + i);
                var digit = Boot.Add<RampageMultiplierDigit>(digitObject);
                Boot.Set(digit, "_layoutElement", Boot.Add<UnityEngine.UI.LayoutElement>(digitObject));
                digit.Base = Boot.UIChild(digitObject, "Base").GetComponent<RectTransform>();
                digit.FrontText = Label(digit.Base.gameObject, "Front");
                digit.DropShadowText = Label(digit.Base.gameObject, "Drop Shadow");
            }
            return ui;
        }

        private static UITextUnlocalized Label(GameObject parent, string name)
        {
            var label = Boot.UIChild(parent, name);
            Boot.Add<UnityEngine.UI.Text>(label);
            return Boot.Add<UITextUnlocalized>(label);
        }

        /// <summary>
        /// Ten props to smash, each with the smashed pieces it turns into (kept inactive until then).
        /// </summary>
        private static void BuildDemolish(GameObject levelObject)
        {
            var props = Boot.Child(levelObject, "Smashables");
            for (int i = 0; i < 10; i++)
            {
                var prop = Boot.Child(props, "Prop " + i);
                prop.transform.position = new Vector3(1.5f * i - 7f, 0.5f, 4f);
                Boot.Add<Rigidbody>(prop);
                Boot.Add<BoxCollider>(prop);
                var smashable = Boot.Add<Smashable>(prop);
                smashable.smashThreshold = 5f;
                smashable.smashPoint = prop.transform;
                Boot.Set(smashable, "_maSoundFile", "CarCrash");
                var pieces = Boot.Child(props, "Prop " + i + " Smashed");
                pieces.SetActive(false);
                Boot.Add<Rigidbody>(Boot.Child(pieces, "Piece"));
                smashable.smashedPrefab = pieces.transform;
            }
        }

        /// <summary>
        /// The cracker bread's integrity on its root body, and five cheese slices lying about to be stuck to it.
        /// </summary>
        private static void BuildCheeseHunt(GameObject levelObject, Level level)
        {
            var root = level.Bread.rootRb.gameObject;
            var body = root.GetComponent<BreadBody>() ?? Boot.Add<BreadBody>(root);
            body.Controller = level.Bread;
            Boot.Add<CrackerbreadDamage>(root);
            var cheese = Boot.Child(levelObject, "Cheese");
            for (int i = 0; i < 5; i++)
            {
                var slice = Boot.Child(cheese, "Cheese Slice " + i);
                slice.transform.position = new Vector3(2f * i - 4f, 0.5f, 3f);
                Boot.Add<Rigidbody>(slice);
                Boot.Add<BoxCollider>(slice);
                Boot.Add<StickyCheeseSlice>(slice);
            }
        }
    }
}
