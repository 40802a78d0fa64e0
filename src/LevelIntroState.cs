/*
 * Plays the intro of a story level. On entry the level gets control, and an intro note is revealed
 * over a faded-in backdrop if the story asset has one. Once the note is shown, any key except
 * Escape or any controller button except Menu starts the level and plays the intro sequence's
 * transition. Levels without a note start at once. When the transition ends the game moves to
 * gameplay; in the tutorial a camera override is first eased out along a curve.
 */
using System;
using System.Collections;
using ZenriVik;
using UnityEngine;

public class LevelIntroState : GameState
{
	/// <summary>
	/// This is set as soon as the level start begins, so OnExecute stops reacting to input and the
	/// start cannot run twice.
	/// </summary>
	bool m_transitioning;
	/// <summary>
	/// This is set when the note reveal completes; key presses before that are ignored.
	/// </summary>
	bool m_noteShown;

	public AnimationCurve ToasterIntroCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public float ToasterIntroDuration = 1f;
	public float ToasterIntroHoldTime = 2f;

	[ExposedMethod("PlayToasterAnim")]
	public string TestAnim = "TestToast";

	protected override void OnEnter()
	{
		base.OnEnter();

		Game.MainCamera.enabled = true;
		m_noteShown = false;
		m_transitioning = false;

		if(Game.CurrentLevel == null)
			Debug.LogWarning("LevelIntroState.OnEnter: Game.CurrentLevel is null");
		Game.CurrentLevel.AquireControl();

		Invoke("RevealNoteDelayed", 0f);

		BaseLevelIntroState.DoLevelIntroSoundShenanigans(Game);

		if(Game.Levels.Current.Venue == LTVenue.Tutorial)
		{
			// The tutorial begins with the camera override fully applied; the toast-goal routine
			// later eases it down to zero.
			Game.Bread.Camera.OverrideModifier.Contribution = 1f;
		}
	}

	void RevealNoteDelayed()
	{
				Game.IntroSequence.FadeInBackdrop();
			
				StoryLevelAsset storyLevel = Game.Levels.Current as StoryLevelAsset;
				if(storyLevel && storyLevel.IntroNote){
					Game.IntroSequence.IntroNote = Instantiate(storyLevel.IntroNote) as IntroNoteUI;
					Game.IntroSequence.IntroNote.transform.parent = Game.IntroSequence.NotesContainer;
					// The note starts off to the left at x = -400 and is scaled by its own Scale
					// before the reveal animation plays.
					Game.IntroSequence.IntroNote.transform.position = new Vector3(-400f, 0, 0);
					Game.IntroSequence.IntroNote.transform.localScale = Game.IntroSequence.IntroNote.Scale * Vector3.one;
					Game.IntroSequence.PlayNoteReveal(OnNoteDisplayed);
				}
				else{
					OnNoteDisplayed();
					// With no note, the shown flag is set and the level starts immediately, with
					// no key press needed.
					TransitionToLevel();
				}
	}

	void OnNoteDisplayed()
	{
		m_noteShown = true;
	}



	void TransitionToLevel()
	{
		m_transitioning = true;
		Game.CurrentLevel.StartLevel();

		StoryLevelAsset storyLevel = Game.Levels.Current as StoryLevelAsset;
		if(storyLevel == null)
		{
			throw new System.Exception("Attempted to start story mode level using non story mode level asset.");
		}

		// The venue and the asset's ShowIntroPopup flag go to the intro sequence;
		// OnTransitionedToLevel runs when its transition finishes.
		Game.IntroSequence.PlayTransitionToLevel(storyLevel.Venue, OnTransitionedToLevel, storyLevel.ShowIntroPopup);

		if (TeleportManager.Instance != null)
		{
			// Teleport positions are loaded and then set up, and only when a TeleportManager
			// instance exists.
			TeleportManager.Instance.LoadTeleportPositions();
			TeleportManager.Instance.SetupTeleportPositions();
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		bool anyKey = Input.anyKeyDown && !Input.GetKeyDown(KeyCode.Escape);
		bool anyButton = InControl.InputManager.ActiveDevice.AnyButton && !InControl.InputManager.ActiveDevice.MenuWasPressed;
		// Both flags gate the start: the note must be displayed and no start may already be
		// running, so a held key cannot restart the level on later frames.
		if(m_noteShown && !m_transitioning)
		{
			if(anyKey || anyButton)
			{
				TransitionToLevel();
			}
		}
	}

	void OnTransitionedToLevel()
	{
		if(Game.Levels.Current.Venue == LTVenue.Tutorial) {
			PlayToastGoalCameraTransition(() => GotoState(GameLogic.States.GamePlay));
		} else {
			GotoState (GameLogic.States.GamePlay);
		}
	}

	void PlayToastGoalCameraTransition(Action onTransitioned)
	{
		StartCoroutine(PlayToastGoalCameraTransitionRoutine(onTransitioned));
	}

	IEnumerator PlayToastGoalCameraTransitionRoutine(Action onTransitioned)
	{
		Game.Bread.Camera.OverrideModifier.Contribution = 1f;
		yield return new WaitForSeconds(ToasterIntroHoldTime);
		float lerptime = ToasterIntroDuration;
		float elapsedTime = 0.0f;
		while (elapsedTime <= lerptime)
		{
			// For example, with a duration of 1 and 0.25 elapsed, progress is 0.25, the default
			// linear curve returns 0.25, and the contribution becomes 0.75.
			float progressPct = Mathf.Clamp01(elapsedTime / lerptime);
			progressPct = ToasterIntroCurve.Evaluate(progressPct);
			
			Game.Bread.Camera.OverrideModifier.Contribution = 1f - progressPct;
			

			elapsedTime += Time.deltaTime;
			yield return null;
		}
		// The loop exits once elapsed time passes the duration, so the contribution is forced to
		// exactly zero afterwards.
		Game.Bread.Camera.OverrideModifier.Contribution = 0f;

		onTransitioned.SafeInvoke();

	}

	public void PlayToasterAnim()
	{
		// This test entry runs only the camera ease, with a null follow-up action instead of a
		// state change.
		PlayToastGoalCameraTransition(null);
	}
}
