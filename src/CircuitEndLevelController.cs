/*
 * Shows the circuit end screen. It refreshes the next-level button for the loaded scene's mode,
 * hides the countdown timer, pops the screen out and animates unlocks, then focuses Next Level
 * when it is active and Main Menu otherwise.
 */
using UnityEngine;
using ZenriVik;

public class CircuitEndLevelController : EndLevelController 
{
    public CircuitModeEndScreenUI EndScreenUI
    {
        // Null when the serialized end screen is not a CircuitModeEndScreenUI.
        get { return _endScreenUI as CircuitModeEndScreenUI; }
    }

	public void ShowEndScreen( LTVenue? venueUnlocked, LTVenue? venueUnlockedInFreeRoam ) 
	{
        this.RefreshNextLevelButton( LTGame.Instance.SceneManager.LoadedLTGameMode.Value );

		LTGame.Instance.HUDView.CountdownTimer.Hide( false );

		this._endScreenUiAnimator.PopOut();

		this._endScreenUI.SetLabelsToScores( false);

		this._endScreenUiAnimator.AnimateUnlocksIn( venueUnlocked, venueUnlockedInFreeRoam, LTGameMode.Circuit );

		this._endScreenUI.SelectButton( _endScreenUI.NextLevelButton.gameObject.activeSelf == true ? _endScreenUI.NextLevelButton : _endScreenUI.MainMenuButton );
	}
}
