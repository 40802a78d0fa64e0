/*
 * The tutorial's end screens: after each step a screen with the step's objective ticked and a
 * continue button to the next step; at the end of the tutorial the same screen with restart and
 * home buttons instead.
 */
using UnityEngine;
using ZenriVik;

public class TutorialEndLevelController : StoryEndLevelController
{
	[SerializeField]
	private string[] _objectiveTextKeys = new string[0];

	[SerializeField]
	private string _stepCompleteBottomTextKey;

	[SerializeField]
	private string _tutorialCompleteBottomTextKey;

	private TutorialEndScreen TutorialScreen
	{
		get { return (TutorialEndScreen)_endScreenUI; }
	}

	public void ShowWinScreen(bool showRestartButton, TutorialSteps tutorialStep)
	{
		_endScreenUI.failed = false;
		_backdrop.FadeIn();

		TutorialScreen.SetContinueButtonActive(!showRestartButton);
		TutorialScreen.SetHomeButtonActive(showRestartButton);
		_endScreenUI.ReplayButton.gameObject.SetActive(showRestartButton);
		_endScreenUI.NextLevelButton.gameObject.SetActive(false);

		int step = (int)tutorialStep;
		if (step < _objectiveTextKeys.Length)
		{
			TutorialScreen.SetObjectiveTextStringKey(_objectiveTextKeys[step]);
		}
		TutorialScreen.SetBottomText(showRestartButton ? _tutorialCompleteBottomTextKey : _stepCompleteBottomTextKey);

		_endScreenUI.Title.Title = EndScreenTitles.Toast;
		LTGame.Instance.HUDView.StatsBar.Hide(false);
		_endScreenUiAnimator.PopOut();
		if (showRestartButton)
		{
			_endScreenUI.SelectButton(_endScreenUI.ReplayButton);
		}
	}
}
