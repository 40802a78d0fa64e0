/*
 * End screen for a story level. It names the level, resets the new-best banner and shine, then
 * shows fail, marmalade or success grading, and finally shows the leaderboard button only when the
 * Google Play service reports a login. On success the five rows hold easy and hard time and
 * edibility checks plus toast quality, and the grading animation runs. On failure the end handler
 * is invoked after a short delay instead. When grading ends, the controller found in Start forces
 * its backdrop on, and if ShowNewBest is set the banner slides in and the shine fades in.
 */
using System.Collections;
using System.Collections.Generic;
using ZenriVik;
using ZenriVik.Server.Auth;
using UnityEngine;
using UnityEngine.UI;

public class StoryEndScreen : EndScreen
{
	[SerializeField]
	private UITextLocalizer _levelName;

	[SerializeField]
	private SlideUITweener _newBest;

	[SerializeField]
	private Image _shine;

	[SerializeField]
	private Image _backlightShine;

    private StoryEndLevelController controller;
    public Button shareScreenShotButton;
    public Button leaderBoardButton;
    public Sprite nextLevelSelectedSprite;
    public Sprite replaySelectedSprite;
    public Sprite mainMenuSelectedSprite;
    public Sprite shareScreenShotSelectedSprite;
    public Sprite leaderBoardSelectedSprite;

    /// <summary>
    /// Static, so every instance shares it. It is cleared here on failure and read when grading
    /// ends.
    /// </summary>
    public static bool ShowNewBest { get; set; }

    public override void SetLabelsToScores(bool fail)
	{
		_backlightShine.gameObject.SetActive(!fail);
		LTGame game = LTGame.Instance;
		BreadControl bread = game.Bread;
		LTVenue venue = game.Session.Level.LTVenue;

		// The string key is built from the venue's name between "levelName" and "HC".
		_levelName.SetStringKey("levelName" + venue + "HC");
		// Stops any shine fade left from an earlier showing, which works because the fade is
		// started by name. The banner then slides out at once and the shine alpha goes back to 0.
		StopCoroutine("FadeInShine");
		_newBest.SlideOut(true);
		_shine.color = new Color(1, 1, 1, 0);

        if (fail)
		{
            ShowNewBest = false;
            Grading.Initialize(Grading.Modes.Fail);
			_punText.Text = _failTextString;
            // Failure has no animation, so the end handler is scheduled by name 0.01 seconds
            // later.
            Invoke("OnGradingAnimationEnded", 0.01f);
        }
		else if (bread.InvincibilityCheat)
		{
			Grading.Initialize(Grading.Modes.MagicMarmalade);

			_punText.Text = gradeStrings[(int) EGrades.Shiny];
		}
		else
		{
			Grading.Initialize(Grading.Modes.Success);

            // Edibility comes from GameManager's bread health, while toast quality comes from the
            // LTGame bread.
            var edibilityPercentage = (int) GameManager.Instance.breadHealth.edibility.Percent;
            // Scaled to a percentage and truncated, so 0.876 becomes 87.
            var toastQuality = (int) (bread.health.ToastQuality*100.0f);
            var timeInSconds = GameManager.Instance.gameTimer;
			var asset = (StoryLevelAsset) game.GameModes[LTGameMode.Story, venue];

            var timeCriteriaLabel = UITextCustomLocalized.CreateParametrizedFunction("finishInXTimeOrLess", NumberX.ToShortTimeString(asset.EasyParTime));
            var timeCriteriaValue = new System.Func<string>(() => NumberX.ToShortTimeString(GameManager.Instance.gameTimer));
            // Rows 0 and 1 use the easy thresholds, and rows 2 and 3 the harder ones.
            Grading.SetCriteriaValues(0, timeCriteriaLabel, timeCriteriaValue, asset.BeatEasyParTime(timeInSconds));

            var ediblePercenageCriteriaLabel = UITextCustomLocalized.CreateParametrizedFunction("finishWithXEdibilityOrBetter", asset.EasyEdibilityThreshold);
            var ediblePercenageCriteriaValue = UITextCustomLocalized.CreatePercentageFunction(edibilityPercentage);
            Grading.SetCriteriaValues(1, ediblePercenageCriteriaLabel, ediblePercenageCriteriaValue, asset.BeatEasyEdibilityThreshold(edibilityPercentage));

            var timeHardCriteriaLabel = UITextCustomLocalized.CreateParametrizedFunction("finishInXTimeOrLess", NumberX.ToShortTimeString(asset.ScoreParTimeInSeconds));
			var timeHardCriteriaValue = new System.Func<string>(() => NumberX.ToShortTimeString(GameManager.Instance.gameTimer));

            Grading.SetCriteriaValues(2, timeHardCriteriaLabel, timeHardCriteriaValue, asset.BeatParTime(timeInSconds));

			var ediblePercentageHardCriteriaLabel = UITextCustomLocalized.CreateParametrizedFunction("finishWithXEdibilityOrBetter", asset.EdibilityThreshold);
			var ediblePercentageHardCriteriaValue = UITextCustomLocalized.CreatePercentageFunction(edibilityPercentage);

			Grading.SetCriteriaValues(3, ediblePercentageHardCriteriaLabel, ediblePercentageHardCriteriaValue, asset.BeatEdibilityThreshold(edibilityPercentage));

            var toastQualityCriteriaLabel = UITextCustomLocalized.CreateParametrizedFunction("achieveXToastQualityOrBetter", asset.ToastQualityThreshold);
			var toastQualityCriteriaValue = UITextCustomLocalized.CreatePercentageFunction(toastQuality);
			Grading.SetCriteriaValues(4, toastQualityCriteriaLabel, toastQualityCriteriaValue, asset.BeatToastQualityThreshold(toastQuality));

            EGrades calculatedGrade = LTScore.CalculateStoryGrade(venue, timeInSconds, edibilityPercentage, toastQuality, true, ZenriVik.LTGame.Instance.Bread.InvincibilityCheat);
            _punText.Text = gradeStrings[(int) calculatedGrade];
			AnimateGrading();
		}


		// Runs after every branch, so a hidden leaderboard button also has its slide tweener
		// disabled.
		GooglePlayAuthenticationService googlePlayService = Server.Remote.Services.Get<GooglePlayAuthenticationService>();
        leaderBoardButton.gameObject.SetActive(googlePlayService.IsLoggedIn);
        SlideUITweener tweener = leaderBoardButton.gameObject.GetComponent<SlideUITweener>();
        if (tweener != null)
        {
            tweener.enabled = googlePlayService.IsLoggedIn;
        }

    }

	protected override void OnGradingAnimationEnded()
	{
		base.OnGradingAnimationEnded();
        // Needs the controller that Start looks up.
        controller.ForceBackdropOn();
		if (ShowNewBest)
		{
			_newBest.SlideIn();
			StartCoroutine("FadeInShine");
		}
	}

	/// <summary>
	/// Fades the shine alpha from 0 to 1 over 0.5 unscaled seconds. The final set pins it at
	/// exactly 1, since the last step can overshoot.
	/// </summary>
	protected IEnumerator FadeInShine()
	{
		float timer = 0f;
		const float duration = 0.5f;

		while (timer < duration)
		{
			timer += Time.unscaledDeltaTime;
			_shine.color = new Color(1, 1, 1, timer/duration);
			yield return null;
		}

		_shine.color = new Color(1, 1, 1, 1);
	}

    protected override void Start()
    {
        base.Start();
        controller = FindObjectOfType<StoryEndLevelController>();
    }

    /// <summary>
    /// Switches the button to sprite swapping and uses one sprite for both the highlighted and
    /// pressed states. spriteState is a struct, so it is read, edited and assigned back.
    /// </summary>
    private void SetupButtonSprites(Button button, Sprite selectedSprite)
    {
        button.transition = Selectable.Transition.SpriteSwap;
        var spriteState = button.spriteState;
        spriteState.highlightedSprite = selectedSprite;
        spriteState.pressedSprite = selectedSprite;
        button.spriteState = spriteState;
    }

    /// <summary>
    /// Explicit mode makes only these four neighbours reachable, and a null one leaves that
    /// direction with no target. Navigation is a struct, so it is assigned back.
    /// </summary>
    private void SetupNavigation(Selectable selectable, Selectable up, Selectable down, Selectable right, Selectable left)
    {
        var navigation = selectable.navigation;
        navigation.mode = Navigation.Mode.Explicit;
        navigation.selectOnUp = up;
        navigation.selectOnDown = down;
        navigation.selectOnRight = right;
        navigation.selectOnLeft = left;
        selectable.navigation = navigation;
    }
}
