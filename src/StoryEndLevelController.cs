/*
 * Drives the story-mode end screen together with a blackout backdrop and a toast prompt. Loss and
 * win both set the end screen's failed flag, fade the backdrop in, refresh the next-level button
 * for Story and conceal the prompt before showing results. RevealToastPrompt and
 * ConcealToastPrompt swap between the prompt and the end screen; each does nothing if the prompt
 * is already in the requested state.
 */
using UnityEngine;
using System.Collections;
using ZenriVik;

using ZenriVik.Buffs;

public class StoryEndLevelController : EndLevelController 
{
	[SerializeField]
	private ToastPromptUI _toastPrompt;

	[SerializeField]
	protected TutorialBlackoutCanvas _backdrop;

	public void ShowBackdrop()
	{
		this._backdrop.FadeIn();
	}

	public void HideBackdrop()
	{
		this._backdrop.FadeOut();
	}

	public void ShowLoseScreen( float delaySecs = 0f )
	{
		StartCoroutine( ShowLoseScreenRoutine( delaySecs ) );
	}

	private IEnumerator ShowLoseScreenRoutine( float delaySecs = 0f )
	{
		this._endScreenUI.failed = true;
		// Adds up unscaled frame time rather than comparing clock readings, so the wait advances
		// while the game is paused; startTime holds elapsed seconds here.
		var startTime = 0f;

		while( startTime < delaySecs )
		{
		    startTime += Time.unscaledDeltaTime;
			yield return null;
		}

		_backdrop.FadeIn();

		this.RefreshNextLevelButton( LTGameMode.Story );

		this._endScreenUI.Title.Title = EndScreenTitles.NotToast;

		_toastPrompt.Conceal();

		LTGame.Instance.HUDView.StatsBar.Hide( false );

		_endScreenUiAnimator.DropIn();

		this._endScreenUI.SetLabelsToScores( true );

		this._endScreenUI.SelectButton( _endScreenUI.ReplayButton );
	}

	public void ShowWinScreen( LTVenue? venueUnlocked, LTVenue? venueUnlockedInFreeRoam, bool improveGrade ) 
	{
		this._endScreenUI.failed = false;
		_backdrop.FadeIn();

		this.RefreshNextLevelButton( LTGameMode.Story );

        StoryEndScreen.ShowNewBest = improveGrade;
		this._endScreenUI.Title.Title = EndScreenTitles.Toast;

		_toastPrompt.Conceal();

        LTGame.Instance.HUDView.StatsBar.Hide(false);

        _endScreenUiAnimator.PopOut();

		this._endScreenUI.SetLabelsToScores( false );

		this._endScreenUI.SelectButton( this._endScreenUI.NextLevelButton.gameObject.activeSelf == true ? this._endScreenUI.NextLevelButton : this._endScreenUI.MainMenuButton );

		// No free-roam venue is passed in story mode, so only venueUnlocked can be animated.
		this._endScreenUiAnimator.AnimateUnlocksIn(venueUnlocked, null, LTGameMode.Story);
    }

	public void ConcealToastPrompt()
	{
		if (this._toastPrompt.IsVisible == false)
		{
			return;
		}

		this._toastPrompt.Conceal();

		this._endScreenUiAnimator.Hide();
	}

	public void RevealToastPrompt()
	{
		if (this._toastPrompt.IsVisible == true)
		{
			return;
		}

		this._endScreenUiAnimator.Hide();

		this._endScreenUI.Title.Title = EndScreenTitles.None;

		this._toastPrompt.Reveal();

		_endScreenUiAnimator.PeekUp();
	}
	
	public void ForceBackdropOn()
	{
		_backdrop.ForceOn();
	}
}
