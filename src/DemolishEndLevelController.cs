/*
 * Shows the Demolish end screen for a loss, after an optional real-time delay, or for a win. Both
 * paths refresh the next-level button for the loaded scene's mode and hide the countdown timer. A
 * loss drops the screen in and focuses Replay. A win pops it out, animates unlocks and focuses
 * Next Level when it is active, otherwise Main Menu.
 */
using UnityEngine;
using System.Collections;
using ZenriVik;

public class DemolishEndLevelController : EndLevelController 
{
    public DemolishModeEndScreenUI EndScreenUI;

	public void ShowLoseScreen( float delaySecs = 0f )
	{
		StartCoroutine( ShowLoseScreenRoutine( delaySecs ) );
	}

	private IEnumerator ShowLoseScreenRoutine( float delaySecs = 0f )
	{
		var startTime = Time.realtimeSinceStartup;

		while( Time.realtimeSinceStartup - startTime < delaySecs )
			yield return null;

		this.RefreshNextLevelButton( LTGame.Instance.SceneManager.LoadedLTGameMode.Value );

		LTGame.Instance.HUDView.CountdownTimer.Hide( false );

		this._endScreenUiAnimator.DropIn();

		this._endScreenUI.SetLabelsToScores( true );

		this._endScreenUI.SelectButton( this._endScreenUI.ReplayButton );
	}

	public void ShowWinScreen( LTVenue? venueUnlocked, LTVenue? venueUnlockedInFreeRoam ) 
	{
		this.RefreshNextLevelButton( LTGame.Instance.SceneManager.LoadedLTGameMode.Value );

		LTGame.Instance.HUDView.CountdownTimer.Hide( false );

		this._endScreenUiAnimator.PopOut();

		this._endScreenUI.SetLabelsToScores( false );

		this._endScreenUiAnimator.AnimateUnlocksIn( venueUnlocked, venueUnlockedInFreeRoam, LTGameMode.Demolish );

		this._endScreenUI.SelectButton( this._endScreenUI.NextLevelButton.gameObject.activeSelf == true ? this._endScreenUI.NextLevelButton : this._endScreenUI.MainMenuButton );
	}
}
