/*
 * Shows the point-to-point end screen for a loss, after an optional real-time delay, or for a win,
 * hiding the stats bar and countdown timer in both cases. Neither path calls
 * RefreshNextLevelButton, so the Next Level button keeps whatever active state it already had when
 * the win path picks focus.
 */
using UnityEngine;
using System.Collections;
using ZenriVik;

using ZenriVik.Buffs;

public class PointToPointEndLevelController : EndLevelController 
{

    /// <summary>
    /// Casts the inherited screen to the point-to-point type; it is null if the serialized screen
    /// is another type, and both show paths call its three-argument SetLabelsToScores through it.
    /// </summary>
    public PointToPointEndScreenUI EndScreenUI
    {
        get
        {
            return _endScreenUI as PointToPointEndScreenUI;
        }
    }

	public void ShowLoseScreen( float delaySecs = 0f )
	{
		StartCoroutine( ShowLoseScreenRoutine( delaySecs ) );
	}

	private IEnumerator ShowLoseScreenRoutine( float delaySecs = 0f )
	{
		var startTime = Time.realtimeSinceStartup;

		while( Time.realtimeSinceStartup - startTime < delaySecs )
			yield return null;

		_endScreenUI.Title.Title = EndScreenTitles.NotToast;

		LTGame.Instance.HUDView.StatsBar.Hide( false );

		LTGame.Instance.HUDView.CountdownTimer.Hide( false );

        EndScreenUI.SetLabelsToScores(true /* showAll */, false, false);

		_endScreenUiAnimator.DropIn();

		_endScreenUI.SelectButton( _endScreenUI.ReplayButton );
	}

    public void ShowWinScreen(LTVenue? venueUnlocked, LTVenue? venueUnlockedInFreeRoam, bool noMinesDetonated /* no mine or no PlayerHit */, bool teleportedBread)
    {
        _endScreenUI.Title.Title = EndScreenTitles.Toast;

        LTGame.Instance.HUDView.CountdownTimer.Hide(false);
        LTGame.Instance.HUDView.StatsBar.Hide( false );

        _endScreenUiAnimator.PopOut();

        EndScreenUI.SetLabelsToScores(false /* showAll */, noMinesDetonated, teleportedBread);

        _endScreenUiAnimator.AnimateUnlocksIn(venueUnlocked, venueUnlockedInFreeRoam, LTGameMode.PointToPoint );

        _endScreenUI.SelectButton(_endScreenUI.NextLevelButton.gameObject.activeSelf == true ? _endScreenUI.NextLevelButton : _endScreenUI.MainMenuButton);
    }
}
