/*
 * Runs the point-to-point play phase. It tracks two flags that are reset on entry and passed to
 * the win screen: bread teleports and whether no mines were detonated. A win goes through EndGame,
 * which grades the run, raises the analytics event, uploads the time unless the cheat is on, and
 * then moves to PointToPointEnd. A loss goes through LoseGame, which broadcasts LoseGameSignal.
 * This state also handles that signal itself to show the lose screen, so the loss side effects and
 * the screen come from two separate handlers.
 */
using System.Collections.Generic;
using Engine.Systems.FSM;
using Gameboard;
using ZenriVik;
using ZenriVik.Cameras;
using UnityEngine;

public class PointToPointPlayState : BasePlayState
{
	#region Inspector
	[SerializeField]
	private PointToPointEndLevelController _endLevelController;
	#endregion

	private bool _teleportedBread = false;
	public bool TeleportedBread
	{
		get { return _teleportedBread; }
		set { _teleportedBread = value;}
	}

	/// <summary>
	/// OnEnter sets this to true for each run, so the field initialiser does not decide the value.
	/// </summary>
	private bool _noMinesDetonated = false;
	public bool NoMinesDetonated
	{
		get { return _noMinesDetonated; }
		set  { _noMinesDetonated = value; }
	}

	protected override void OnInit()
	{
		base.OnInit();
		AddSignalHandler<LoseGameSignal>(OnGameLost);
		AddSignalHandler<BreadBecameInedibleSignal>(OnBreadEdibilityDepleted);
	}

	/// <summary>
	/// LoseGame runs before the state change, so the LoseGameSignal it broadcasts is sent while
	/// this state is still current.
	/// </summary>
	protected virtual void OnBreadEdibilityDepleted(IStateSignal stateSignal)
	{
		InvincibilityCheat.OnLevelLost();
		LoseGame();
		GotoState(GameLogic.States.PointToPointEnd);
	}

	/// <summary>
	/// Fired by the broadcast in LoseGame. The lose screen appears after a delay of 1.
	/// </summary>
	private void OnGameLost(IStateSignal stateSignal)
	{
		RaiseLoseEvent();
		_endLevelController.ShowLoseScreen(1f);
	}

	protected override void PopulateGoals()
	{
		base.PopulateGoals();

		LTGame.Instance.GoalsPanel.SetTF2Goals();
	}

	#region State Logic

	/// <summary>
	/// A freshly loaded level starts in the intro state, not directly in play.
	/// </summary>
	protected override void OnLevelLoaded(LTVenue venue, LTGameMode mode)
	{
		GotoState(GameLogic.States.PointToPointIntro);
	}

	protected override void OnLevelReloaded()
	{
		base.OnLevelReloaded();

		Game.StoryEndLevelController.ConcealToastPrompt();
		GotoState(GameLogic.States.PointToPointPlay);
	}

	protected override void OnEnter()
	{
		base.OnEnter();

		Game.MainCamera.enabled = true;
		Game.MainCamera.TryComponent<CameraEffectController>(fx => fx.FishEyeEffect.enabled = true);
		Game.HUDView.StatsBar.Show( false );
		Game.StoryEndLevelController.ConcealToastPrompt();
		_teleportedBread = false;
		_noMinesDetonated = true;
	}

	private void OnBreadPresentedOnPlate(IStateSignal stateSignal)
	{
		OnGameWon();
	}

	public void OnGameWon()
	{
		EndGame();
		GotoState(GameLogic.States.PointToPointEnd);
	}

	/// <summary>
	/// The penalty passed to the grade lookup is a fixed 0, so the grade does not depend on this
	/// run's time. With the invincibility cheat the grade is forced to Platinum and no score is
	/// uploaded. The uploaded score is in milliseconds: a timer of 12.5 s uploads 12500.
	/// </summary>
	public void EndGame()
	{
		GameManager.Instance.inGame = false;
		var levelTimePenalty = 0;

		var game = LTGame.Instance;
		var bread = game.Bread;
		EGrades grade = (bread.InvincibilityCheat) ? EGrades.Platinum : LTScore.GetGradeFromScore(levelTimePenalty);
		RaiseWonEvent(grade, bread);

		var time = GameManager.Instance.gameTimer;
		if(!bread.InvincibilityCheat)
		{
			UploadScore((int)(time * 1000f));
		}

		_endLevelController.ShowWinScreen(venueUnlocked: null, venueUnlockedInFreeRoam: null, noMinesDetonated: _noMinesDetonated, teleportedBread: _teleportedBread);
		LTGame.Instance.Session.Level.End();

		GameManager.Instance.ShowControlOverlays = false;
		InvincibilityCheat.OnLevelWon();
	}

	/// <summary>
	/// Only the first call while in game has any effect. It sets edibility to zero and marks the
	/// game over, so later calls return early and do not broadcast a second LoseGameSignal.
	/// </summary>
	public void LoseGame()
	{
		if(!GameManager.Instance.inGame){
			return;
		}

		GameManager.Instance.inGame = false;
		GameManager.Instance.breadHealth.edibility.Percent = 0;

		LTGame.Broadcast(new LoseGameSignal());
		LTGame.Instance.Session.Level.End();
		GameManager.Instance.ShowControlOverlays = false;
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		// The HUD clock stops updating once a win or loss clears inGame.
		var inGame = GameManager.Instance.inGame;
		if(inGame){
			LTGame.Instance.HUDView.Time = GameManager.Instance.gameTimer;
		}
	}

	/// <summary>
	/// The grade and cheat fields are added only when a grade is given, so a null grade sends only
	/// the venue.
	/// </summary>
	protected void RaiseWonEvent(EGrades? grade, BreadControl bread)
	{
		// Raise an analytics event
		var data = new Dictionary<string, object>
		{
			{"venue", LTGame.Instance.CurrentLevel.Venue},
		};

		if(grade != null)
		{
			data.Add("grade", grade);
			data.Add("cheat", (bread.InvincibilityCheat) ? 1 : 0);
		}

		LTGame.Events.Raise(GameEvents.LevelWon, data);
	}

	#endregion
}
