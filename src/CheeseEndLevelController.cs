/*
 * Shows the Cheese Hunt end screen for a loss or a win and lets other code show or hide the
 * cracker counter directly. Both the loss and win paths hide the stats bar and the cracker
 * counter. They also refresh the inherited next-level button before choosing which button gets
 * focus, so the Next Level check sees the current unlock state.
 */
using UnityEngine;
using System.Collections;
using ZenriVik;

public class CheeseEndLevelController : EndLevelController 
{
	[SerializeField]
	private CrackerCounterUI _crackerCounter;

	public void ShowLoseScreen( float delaySecs = 0f )
	{
		StartCoroutine( ShowLoseScreenRoutine( delaySecs ) );
	}

	private IEnumerator ShowLoseScreenRoutine( float delaySecs = 0f )
	{
		var startTime = Time.realtimeSinceStartup;

		// The wait uses real time since startup, so it still runs out while Time.timeScale is
		// zero; a delay of 0 skips the loop at once.
		while( Time.realtimeSinceStartup - startTime < delaySecs )
			yield return null;

		this.RefreshNextLevelButton( LTGameMode.CheeseHunt );

		this._endScreenUI.Title.Title = EndScreenTitles.NotToast;

		LTGame.Instance.HUDView.StatsBar.Hide( false );

		this._crackerCounter.Hide();

		this._endScreenUiAnimator.DropIn();

		this._endScreenUI.SetLabelsToScores( true );

		this._endScreenUI.SelectButton( this._endScreenUI.ReplayButton );
	}

	public void ShowWinScreen( LTVenue? venueUnlocked, LTVenue? venueUnlockedInFreeRoam ) 
	{
		this.RefreshNextLevelButton( LTGameMode.CheeseHunt );

		this._endScreenUI.Title.Title = EndScreenTitles.Toast;

		LTGame.Instance.HUDView.StatsBar.Hide( false );

		this._crackerCounter.Hide();

		this._endScreenUiAnimator.PopOut();

		this._endScreenUI.SetLabelsToScores( false );

		this._endScreenUiAnimator.AnimateUnlocksIn( venueUnlocked, venueUnlockedInFreeRoam, LTGameMode.CheeseHunt );

		this._endScreenUI.SelectButton( this._endScreenUI.NextLevelButton.gameObject.activeSelf == true ? this._endScreenUI.NextLevelButton : this._endScreenUI.MainMenuButton );
	}

	public void HideCrackerCounter()
	{
		this._crackerCounter.Hide();
	}

	public void ShowCrackerCounter()
	{
		this._crackerCounter.Show();
	}
}
