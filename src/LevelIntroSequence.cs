/*
 * Runs the level-intro presentation as coroutines: it fades a note backdrop, reveals and dismisses
 * an intro note, shows the level name and a popup for the loaded game mode, plays a door sound,
 * and then hands control back. Each public Play method starts a coroutine and reports completion
 * through an optional callback. LevelTransitionRoutine chains the others and waits on the note
 * dismissal by polling a flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;
using System;

public class LevelIntroSequence : MonoBehaviour
{
	public IntroNoteUI IntroNote;
	public UnityEngine.Audio.AudioMixerGroup IntroNoteMixerGroup;
	public Transform NotesContainer;

	void Awake()
	{

	}

	void SetupSafezone()
	{

	}

	public void FadeInBackdrop()
	{
		// Reads the backdrop from the LTGame singleton, so that instance and its IntroUI must
		// exist.
		ZenriVik.LTGame.Instance.IntroUI.NoteBackdrop.LerpTo(endAlpha: 1f);
	}

	public void FadeOutBackdrop()
	{
		ZenriVik.LTGame.Instance.IntroUI.NoteBackdrop.LerpTo(startAlpha: 1f, endAlpha: 0f);
	}

	[ExposedMethod("PlayNoteReveal")]
	public string TestNoteReveal = "Test Note Reveal";
	public void PlayNoteReveal(System.Action onRevealed)
	{
		this.StartCoroutine(this.RevealSequence(onRevealed));
	}

	/// <summary>
	/// Waits 1s, reveals the note if there is one and waits 1s more. The callback therefore fires
	/// after about 2s, or after 1s when there is no note.
	/// </summary>
	IEnumerator RevealSequence(System.Action onRevealed)
	{
		yield return new WaitForSeconds(1f);
		if (this.IntroNote != null)
		{
			this.IntroNote.Reveal();
			yield return new WaitForSeconds(1f);
		}

		if (onRevealed != null)
			onRevealed();
	}

	[ExposedMethod("PlayNoteDismiss")]
	public string TestNoteDismiss = "Test Note Dismiss";
	public void PlayNoteDismiss(System.Action onDismissed)
	{
		this.StartCoroutine(this.NoteDismissRoutine(onDismissed));
	}

	IEnumerator NoteDismissRoutine(System.Action onDismissed)
	{
		// Once the note's GameObject is destroyed, Unity's overloaded null check makes IntroNote
		// compare equal to null, so later calls skip the note.
		if (this.IntroNote != null)
		{
			this.IntroNote.Dismiss();
			yield return new WaitForSeconds(0.5f);
			GameExtensions.SafeDestroy(this.IntroNote.gameObject);
		}

		if (onDismissed != null)
		{
			onDismissed();
		}
	}

	[ExposedMethod("PlayTransitionToLevel")]
	public string TestPlayTransitionToLevel = "Test PlayTransitionToLevel";
	public void PlayTransitionToLevel(LTVenue venue, System.Action onComplete, bool showPopup = true)
	{
		this.StartCoroutine(this.LevelTransitionRoutine(venue, onComplete, showPopup));
	}

	[ExposedMethod("RevealLevelName")]
	public string TestRevealLevel = "Test Reveal Level";
	public void RevealLevelName(LTVenue venue)
	{
		ZenriVik.LTGame.Instance.IntroUI.LevelNameIndicator.Venue = venue;
		ZenriVik.LTGame.Instance.IntroUI.LevelNameIndicator.Show(false);
	}

	void DismissLevelName()
	{
		ZenriVik.LTGame.Instance.IntroUI.LevelNameIndicator.Hide(false);
	}

	public void CloseDoor()
	{
		// The door sound is played only inside the Try callback, and it is routed to the intro
		// note's mixer group.
		GameServices.Try<IAudioService>((IAudioService service) => {
			var handle = AudioService.PlayUISound("DoorClose");
			handle.MixerGroup = this.IntroNoteMixerGroup;
		});
	}

	BaseLevelIntroPopupUI GetLevelIntroPopup(LTGameMode mode)
	{
		// Game modes not listed here get null, and the transition then skips the popup and its
		// wait.
		switch (mode)
		{
			case LTGameMode.Story:
				return ZenriVik.LTGame.Instance.HUDView.StoryIntroPopup;
			case LTGameMode.ZeroGravity:
				return ZenriVik.LTGame.Instance.HUDView.ZeroGravityIntroPopup;
			case LTGameMode.CheeseHunt:
				return ZenriVik.LTGame.Instance.HUDView.CheeseHuntIntroPopup;
			case LTGameMode.Demolish:
				return ZenriVik.LTGame.Instance.HUDView.DemolishModeIntroPopup;
			case LTGameMode.FreeRoam:
				return ZenriVik.LTGame.Instance.HUDView.FreeRoamIntroPopup;
			case LTGameMode.Circuit:
				return ZenriVik.LTGame.Instance.HUDView.CircuitModeIntroPopup;
			case LTGameMode.PointToPoint:
				return ZenriVik.LTGame.Instance.HUDView.PointToPointIntroPopup;
			default:
				return null;
		}
	}

	/// <summary>
	/// Timeline with a note present and a 2s popup: fade in, dismiss about 0.5s, name shown, 0.5s,
	/// popup 2s, door, 0.5s, overlays on, fade out, 0.2s. That puts onComplete at about 3.7s, and
	/// the level name hides 4s later.
	/// </summary>
	IEnumerator LevelTransitionRoutine(LTVenue venue, System.Action onComplete, bool showPopup = true)
	{
		this.FadeInBackdrop();

		if (this.IntroNote != null)
		{
			bool dismissed = false;
			this.PlayNoteDismiss(() => { dismissed = true; });
			// Yields one frame at a time until the dismiss callback sets the flag.
			while (!dismissed) { yield return null; }
		}

		this.RevealLevelName(venue);
		yield return new WaitForSeconds(0.5f);

		if (showPopup)
		{
			// When showPopup is true, the scene manager must have a loaded game mode, since
			// reading Value on an empty nullable throws.
			var popup = this.GetLevelIntroPopup(ZenriVik.LTGame.Instance.SceneManager.LoadedLTGameMode.Value);
			if (popup != null)
			{
				popup.Play();
				yield return new WaitForSeconds(popup.Length);
			}
		}
		this.CloseDoor();

		yield return new WaitForSeconds(0.5f);
		GameManager.Instance.ShowControlOverlays = true;

		this.FadeOutBackdrop();
		yield return new WaitForSeconds(0.2f);
		ZenriVik.LTGame.Instance.HUDView.SetHealthLocalizedText("edibility");

		if (onComplete != null)
			onComplete();

		// The level name stays up for 4s after onComplete has already returned control to the
		// caller.
		yield return new WaitForSeconds(4f);
		this.DismissLevelName();
	}
}
