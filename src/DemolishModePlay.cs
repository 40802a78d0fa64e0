/*
 * Runs the demolish mode's timed play phase. On entry it clears old score state, looks up the
 * level asset for the loaded venue and starts a countdown from its time. While time remains, each
 * frame advances the scoring object and pushes its score, combo, multiplier and grade progress to
 * the rampage HUD. Signal handlers turn smashes and impact scores into points, floating score
 * drops and multiplier increments. When the countdown reaches zero, EndGame grades the score and
 * raises the win or loss flow, which moves on through the "End" transition; Reset and the
 * vibration register/unregister calls bracket each visit to the state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Engine.Systems.FSM;
using ZenriVik;
using ZenriVik.Services;
using UnityEngine;

/// <summary>
/// Controls bounces and collects IObjectDestruction destination
/// </summary>
public class DemolishModePlay : BasePlayState
{
	[SerializeField]
	private DemolishEndLevelController _endLevelController;

	[SerializeField]
	private RampageScoreDrop _dropPrefab;

	[SerializeField]
	private RampageScoreDrop _multiplierDropPrefab;

	/// <summary>
	/// Created on the first drop and destroyed in Reset, so all drops from one run can be removed
	/// together.
	/// </summary>
	private Transform _dropsParent;

	[SerializeField]
	private Vector3 _multiplierDropOffset;

	public float SmashForce = 1f;
	/// <summary>
	/// Holds the running score, combo and multiplier; cleared by Reset on both entry and exit.
	/// </summary>
	private readonly DemolishModeScoring _scoring = new DemolishModeScoring();
	private readonly CountdownTimer m_timer = new CountdownTimer();

	[ExposedMethod("ShakeScore")]
	public string TestShakeScore = "Shake Score";
	protected override void PopulateGoals ()
	{
		base.PopulateGoals ();

		LTGame.Instance.GoalsPanel.SetDemolishGoals (_scoring.Score);
	}

	protected override void OnInit()
	{
		base.OnInit();
		AddSignalHandler<SmashableSmashedSignal>(OnSmashableSmashed);
		AddSignalHandler<RampageImpactScoreSignal>(OnInfectedObjectScore);
	}

	protected override void OnRestartLevelRequested (IStateSignal stateSignal)
	{
		base.OnRestartLevelRequested (stateSignal);
		Game.HUDView.RampageHUD.Hide();
		m_timer.StopTimer ();
	}

	protected override void OnReturnToMenuRequested (IStateSignal stateSignal)
	{
		base.OnReturnToMenuRequested (stateSignal);
		m_timer.StopTimer ();
	}


	public DemolishLevelAsset CurrentLevel()
	{
		return Game.GameModes.CurrentLevel as DemolishLevelAsset;
	}

	/// <summary>
	/// Picks the first entry in the level's score thresholds that is at or below the current score
	/// and uses the entry before it (clamped to 0) as the other end. With thresholds 3000, 2000,
	/// 1000 and a score of 1500, the next index is 2, the current index is 1 and progress is (1500
	/// - 1000) / (2000 - 1000). When no threshold matches (-1) or the first one matches (0), both
	/// indices end at 0 and progress is 0.
	/// </summary>
	private void UpdateGradeProgress() {
		DemolishLevelAsset demolish = CurrentLevel ();
		var scores = demolish.Scoring.Scores.ToList();
		int nextGradeIndex = scores.FindIndex(score => score <= _scoring.Score);
		int currentGradeIndex = Math.Max(0, nextGradeIndex - 1);
		float currentToNext = nextGradeIndex <= currentGradeIndex
			? 0f
			: (_scoring.Score - scores [nextGradeIndex]) / (scores [currentGradeIndex] - scores [nextGradeIndex]);

		Game.HUDView.RampageHUD.Grades.ProgressPct = currentToNext;
		EGrades currentGrade = demolish.GradeScore (_scoring.Score);
		Game.HUDView.RampageHUD.Grades.Show (currentGrade);
	}

	[Obsolete("Abandoned alternative method.")]
	private void ReactToSmashedObject(ISmashable smashable, Transform smashedRoot) {
		Game.Bread.Camera.ShakeCamera.PlayShake(1f, 0.1f, 0.45f);

		var rbs = smashedRoot.GetComponentsInChildren<Rigidbody>();
		foreach (var rb in rbs) {
			var relVelocity = smashable.Smasher.transform.TransformDirection(smashable.Smasher.relativeVelocity);
			rb.AddForce(relVelocity.normalized*SmashForce, ForceMode.Impulse);
		}
	}

	private IEnumerator SmashTimeWarpRoutine(Transform smashedRoot) {
		// Takes the name before any yield, so the warning can still name the object if its
		// rigidbodies are destroyed during the wait.
		string nm = smashedRoot.gameObject.LongName();
		yield return null;
		Game.Bread.Camera.ShakeCamera.PlayShake(1f, 0.1f, 0.45f);

		// Each piece gets an upward impulse and floats without gravity for two seconds, after
		// which gravity is turned back on.
		var rbs = smashedRoot.GetComponentsInChildren<Rigidbody>();
		foreach (var rb in rbs) {
			rb.AddForce(Vector3.up, ForceMode.Impulse);
			rb.useGravity = false;
		}

		yield return new WaitForSeconds(2f);
		foreach (var rb in rbs) {
			// Rigidbodies destroyed during the wait are skipped; setting nm to null logs the
			// warning only once per smash.
			if (rb == null) {
				if (nm != null) {
				Debug.LogWarning("Destroyed RB for \""+nm+"\"");
				nm = null;
				}
				continue;
			}
			rb.useGravity = true;
		}
	}

	/// <summary>
	/// Any infected-object impact is worth a flat 500 points at the reported impact position.
	/// </summary>
	private void OnInfectedObjectScore(IStateSignal signal) {
		var score = (RampageImpactScoreSignal)signal;
		AddHitScore(score.ImpactPosition, 500);
	}

	private void OnSmashableSmashed(IStateSignal stateSignal)
	{
		SmashableSmashedSignal smash = (SmashableSmashedSignal)stateSignal;
		// Besides the 500 points, each smash raises the multiplier by 1 and shows the new
		// multiplier above the piece, offset by _multiplierDropOffset.
		AddHitScore(smash.New.position, 500);
		_scoring.AddMultiplier(1f);
		ShowMultiplierDrop(smash.New.position + _multiplierDropOffset);
		StartCoroutine(SmashTimeWarpRoutine(smash.New));
	}

	private void ShowMultiplierDrop(Vector3 position) {
		var drop = Instantiate (_multiplierDropPrefab);
		if (_dropsParent == null)
			_dropsParent = new GameObject ("RampageScoreDrops").transform;
		drop.transform.parent = _dropsParent;
		drop.ShowMultiplierDrop((int)_scoring.CurrentMultiplier, "x", String.Empty);
		drop.transform.position = position;
		// Keeps only the camera's yaw, so the drop faces the camera horizontally without tilting
		// or rolling.
		var cameraUp = LTGame.Instance.MainCamera.transform.rotation.eulerAngles;
		cameraUp.x = 0f;
		cameraUp.z = 0f;
		drop.transform.rotation = Quaternion.Euler(cameraUp);
		drop.Propell(Vector3.up);
	}

	private void AddHitScore(Vector3 position, int points)
	{
		// Points go into the scoring object first; the drop only shows the same number.
		_scoring.AddScore(points);
		var drop = Instantiate (_dropPrefab);
		if (_dropsParent == null)
			_dropsParent = new GameObject ("RampageScoreDrops").transform;
		drop.transform.parent = _dropsParent;
		drop.Score = points;
		drop.transform.position = position;
		var cameraUp = LTGame.Instance.MainCamera.transform.rotation.eulerAngles;
		cameraUp.x = 0f;
		cameraUp.z = 0f;
		drop.transform.rotation = Quaternion.Euler(cameraUp);
		drop.Propell(Vector3.up);
	}

	
	#region GameState implementation
	
	protected override void OnEnter ()
	{
		// Reset runs before base.OnEnter so drops and score from a previous run are gone before
		// the level starts.
		Reset();
		LTGame.Instance.GamepadVibration.Register(_scoring);
		base.OnEnter();

		// The asset is looked up by the loaded venue; a missing asset stops entry with an
		// exception rather than running without a time limit.
		DemolishLevelAsset demolish = Game.GameModes.Get<DemolishModeAsset>()[Game.SceneManager.LoadedLTVenue.Value];
		if (demolish == null)
			throw new Exception("Attempting to run a demolish level without a loaded demolish level asset.");

		m_timer.Duration = demolish.Time;
		m_timer.StartTimer();

		Game.HUDView.StatsBar.GripMeterAnimator.Reveal(false);
		Game.HUDView.StatsBar.GripMeterRoot.SetActive(false);
		Game.HUDView.StatsBar.EdibilityRoot.SetActive(false);

		Game.HUDView.RampageHUD.Reset();
		Game.HUDView.RampageHUD.Reveal();

		Game.CurrentLevel.Bread.GrabTimeEnabled = false;
	}

	protected override void OnExecute ()
	{
		base.OnExecute ();

		// The timer advances once per frame; every HUD update below runs only while time remains,
		// otherwise the level ends.
		m_timer.Update();
		if (m_timer.RemainingTime > 0f) {

			_scoring.Execute ();
			UpdateGradeProgress();

			// The shown time is one second ahead of the remaining time, so 4.3 seconds left shows
			// as 5.3 and the big number reads 5.
			float realTime = m_timer.RemainingTime + 1f;
			var hud = Game.HUDView.RampageHUD;
			hud.CountdownTimer.Time = realTime;
			// The five-seconds-left text turns on when remaining time is at or below 5 seconds.
			bool countdown = realTime <= 6f;
			hud.CountdownTimer.FiveSecondsLeftCountdownText.Enabled = countdown;
			if (countdown) {
				// x is how far the current second has run: at 4.3 seconds left it is 5 - 4.3 =
				// 0.7, and the scale curve at that point sizes the text.
				float x = Mathf.CeilToInt(m_timer.RemainingTime) - m_timer.RemainingTime;
				float s = hud.CountdownTimer.ScaleCurve.Evaluate(x);
				hud.CountdownTimer.FiveSecondsLeftCountdownText.transform.localScale = Vector3.one * s;
				hud.CountdownTimer.FiveSecondsLeftCountdownText.Text = Mathf.Floor(realTime).ToString("0");
			}

			hud.RampageCommitedScore.Score = (int)_scoring.CommitedScore;
			hud.RampageComboBaseScore.Score = (int)_scoring.CurrentComboScore;
			hud.RampageMultiply.Score = (int)_scoring.CurrentMultiplier;
			hud.SetTimerPercentage(_scoring.CurrentComboTimeoutPercentage);
		} else {
			EndGame();
		}
	}

	private void OnWon(EGrades grade, int score, LTVenue? newlyUnlocked, LTVenue? venueUnlockedInFreeRoam) {
		var venue =  LTGame.Instance.CurrentLevel.Venue;
		var eventArgs = new Dictionary<string, object> ();
		eventArgs.Add ("venue", venue);
		eventArgs.Add ("grade", grade);
		eventArgs.Add ("score", score);
		LTGame.Events.Raise(GameEvents.LevelWon, eventArgs);
		_endLevelController.ShowWinScreen(newlyUnlocked, venueUnlockedInFreeRoam);
		AttemptTransition("End");
	}

	private void OnLost()
	{
		RaiseLoseEvent();
		_endLevelController.ShowLoseScreen(0f);
		AttemptTransition("End");
	}

	/// <summary>
	/// A failing grade takes the loss path; any other grade records progress, uploads the score and
	/// shows the win screen.
	/// </summary>
	private void EndGame() {
		GameManager.Instance.inGame = false;
		var lTGame = LTGame.Instance;
		lTGame.Session.Level.End();
		GameManager.Instance.ShowControlOverlays = false;
		var venue = lTGame.Session.Level.LTVenue;
		long score = _scoring.Score;
		var demolish = lTGame.GameModes.Get<DemolishModeAsset>() [venue];
		EGrades grade = (demolish.GradeScore(score));
		if (Grades.IsFail(grade)) {
			OnLost ();
			_endLevelController.EndScreenUI.SetLabelsToScores (true, score);
		} else {
			// Locked venue lists are taken before the progress update so GetNewlyUnlockedVenue can
			// compare against them afterwards and find what this clear unlocked.
			var lockedVenues = GetLockedVenues (LTGameMode.Demolish);
			var lockedVenuesFR = GetLockedVenues (LTGameMode.FreeRoam);
			LTProgress.OnDemolishModeLevelCleared(venue, grade, score);
			var newlyUnlockedFreeRoam = GetNewlyUnlockedVenue (lockedVenuesFR, LTGameMode.FreeRoam);

			UploadScore ((int)score);

			OnWon (grade, (int)score, GetNewlyUnlockedVenue (lockedVenues, LTGameMode.Demolish), newlyUnlockedFreeRoam);
			_endLevelController.EndScreenUI.SetLabelsToScores (false, score);
			var achSvc = GameServices.Get<AchievementsService> ();
			achSvc.OnDemolishLevelCleared (grade);
		}
	}
	
	protected override void OnExit ()
	{
		base.OnExit();
		Reset();
		LTGame.Instance.GamepadVibration.Unregister(_scoring);
	}

	/// <summary>
	/// Destroying the parent removes every score drop spawned this run; the parent is recreated
	/// lazily on the next drop.
	/// </summary>
	private void Reset() {
		if (_dropsParent != null)
			Destroy (_dropsParent.gameObject);
		_dropsParent = null;
		_scoring.Clear();
	}

	#endregion

	/// <summary>
	/// A level load during play sends the state machine back to the intro.
	/// </summary>
	protected override void OnLevelLoaded (LTVenue venue, LTGameMode mode)
	{
		AttemptTransition("Intro");
	}
}
