/*
 * End screen for tutorial steps. It creates one criterion row in Awake to show the step's
 * objective and offers setters for the objective, the bottom text and the continue and home
 * buttons. The objective row is always marked achieved, has no value text and is drawn at full
 * progress. ToNextTutorialStep drops the screen out and broadcasts a message to move on.
 */
using UnityEngine;

using ZenriVik.Server.Auth;

public class TutorialEndScreen : EndScreen
{
	[SerializeField]
	private GameObject _continueButton;

	[SerializeField]
	private GameObject _homeButton;

	[SerializeField]
	private UITextLocalizer _bottomText;

	[SerializeField]
	private GradingCriteria _gradingCriteriaPrefab;

	[SerializeField]
	private RectTransform _gradingCriteriaParent;

    private GradingCriteria _objectiveText;

    protected void Awake()
    {
        // The row has to exist before SetObjectiveTextStringKey uses it.
        _objectiveText = Instantiate(_gradingCriteriaPrefab);
        var rt = (RectTransform)_objectiveText.transform;
        rt.SetParent(_gradingCriteriaParent, false);
    }

    public void ToNextTutorialStep()
    {
        Animator.DropOut();
        ZenriVik.LTGame.Broadcast(new TutorialContinueToNextStep());
    }

    public void RepeatLastTutorialStep()
	{
	}

	public void SetContinueButtonActive(bool active)
	{
		_continueButton.SetActive(active);
	}

	public void SetObjectiveTextStringKey(string objectiveTextKey)
	{
        _objectiveText.SetValues(UITextCustomLocalized.CreateStringKeyFunction(objectiveTextKey), () => string.Empty, true);
        // Progress 1 shows the final achieved colours at once instead of animating them.
        _objectiveText.SetCriteriaTickboxDisplayAnimationProgress(1);
    }

    public void SetHomeButtonActive(bool active)
    {
        _homeButton.SetActive(active);
    }

    public void SetBottomText(string bottomTextKey)
	{
		_bottomText.SetStringKey(bottomTextKey);
	}
}
