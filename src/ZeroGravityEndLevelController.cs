/*
 * Shows the zero-gravity end screen for a loss or a win and, like story mode, swaps between a
 * toast prompt and the end screen. Both results refresh the next-level button for ZeroGravity,
 * conceal the prompt and hide the stats bar.
 */
using UnityEngine;
using System.Collections;
using ZenriVik;

public class ZeroGravityEndLevelController : EndLevelController 
{
	[SerializeField]
	private ToastPromptUI _toastPrompt;

	public void ShowLoseScreen( float delaySecs = 0f )
	{
		StartCoroutine( ShowLoseScreenRoutine( delaySecs ) );
	}

	private IEnumerator ShowLoseScreenRoutine( float delaySecs = 0f )
	{
		// Real time since startup lets the delay pass even with Time.timeScale at zero.
		var startTime = Time.realtimeSinceStartup;

		while( Time.realtimeSinceStartup - startTime < delaySecs )
			yield return null;

		this.RefreshNextLevelButton( LTGameMode.ZeroGravity );

		this._endScreenUI.Title.Title = EndScreenTitles.NotToast;

		_toastPrompt.Conceal();

		LTGame.Instance.HUDView.StatsBar.Hide( false );

		_endScreenUiAnimator.DropIn();

		this._endScreenUI.SetLabelsToScores( true );

		this._endScreenUI.SelectButton( _endScreenUI.ReplayButton );
	}

	public void ShowWinScreen( LTVenue? venueUnlocked, LTVenue? venueUnlockedInFreeRoam) 
	{
		this.RefreshNextLevelButton( LTGameMode.ZeroGravity );

		this._endScreenUI.Title.Title = EndScreenTitles.Toast;

		_toastPrompt.Conceal();

		LTGame.Instance.HUDView.StatsBar.Hide( false );

		_endScreenUiAnimator.PopOut();

		this._endScreenUI.SetLabelsToScores( false );

		this._endScreenUiAnimator.AnimateUnlocksIn( venueUnlocked, venueUnlockedInFreeRoam, LTGameMode.ZeroGravity );

        // Focus falls back by situation: Next Level if shown; otherwise Main Menu outside a space
        // battle and Replay inside one, where RefreshNextLevelButton always hides Next Level.
        if (_endScreenUI.NextLevelButton.gameObject.activeSelf == true)
        {
            _endScreenUI.SelectButton(_endScreenUI.NextLevelButton);
        }
        else
        {
            _endScreenUI.SelectButton( LTGame.Instance.InSpaceBattle == false ? _endScreenUI.MainMenuButton : _endScreenUI.ReplayButton );
        }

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

	/// <summary>
	/// Returns early if the prompt is already up, so repeated calls do not hide the end screen
	/// again; the title is cleared before the prompt appears.
	/// </summary>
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
}
