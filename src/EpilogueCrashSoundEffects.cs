/*
 * Plays the ending cutscene's audio through public callbacks. The rain switches from an outdoor
 * loop to an interior one, the car's engine loop follows its transform and fades in over one
 * second, and parking, door and footstep sounds play once at the car's position. Rain, engine and
 * ending-music handles are kept in fields so later callbacks can stop them, which means each start
 * callback must run before its stop. The credits song goes to the music mixer group and is scaled
 * each frame by a serialized volume field.
 */
using Assets.Scripts.Core;
using UnityEngine;
using System.Collections;

public class EpilogueCrashSoundEffects : MonoBehaviour
{
	[SerializeField]
	private Transform _nigelsCar;

	[SerializeField]
	private GameObject _bobsCar;

	private IAudioHandle _nigelsCarSfx;
	private IAudioHandle _rain;
	private IAudioHandle _ending;

	/// <summary>
	/// Read every frame by AdjustCreditsSongVolume and clamped to 0..1 there, so 0.5 halves the
	/// song's original volume.
	/// </summary>
	[SerializeField][HideInInspector]
	private float _creditsSongVolume;

	public void OnAnimationStarted()
	{
		var audioService = GameServices.Get<IAudioService>();
		_rain = audioService.Play2DSound ("LightRainLoop");
		_rain.Loop = true;
	}

	public void OnCameraPositionInsideCar()
	{
		var audioService = GameServices.Get<IAudioService>();
		_nigelsCarSfx = audioService.Play3DSoundFollowingTransform ("NigelsCarLoop", _nigelsCar, true);

		// Replaces the outdoor rain loop from OnAnimationStarted with an interior one and keeps
		// the new handle in _rain for OnAnimationEnded.
		_rain.StopAndDestroy ();
		_rain = audioService.Play2DSound ("RainInt");
		_rain.Loop = true;

		StartCoroutine (FadeInSound (_nigelsCarSfx, 1.0f));
	}

	public void OnNigelParked()
	{
		// Stopping the engine loop also ends its fade-in coroutine, because the handle is no
		// longer active.
		_nigelsCarSfx.StopAndDestroy ();

		var audioService = GameServices.Get<IAudioService> ();
		audioService.Play3DSoundAtPosition ("NigelsCarPark", _nigelsCar.position);
	}

	public void OnNigelCarDoorOpen()
	{
		var audioService = GameServices.Get<IAudioService> ();
		var sfx = audioService.Play3DSoundAtPosition ("NigelsCarDoorOpen", _nigelsCar.position);
		sfx.Loop = false;
	}

	public void OnNigelCarDoorClose()
	{
		var audioService = GameServices.Get<IAudioService> ();
		audioService.Play3DSoundAtPosition ("NigelsCarDoorClose", _nigelsCar.position);
	}

	public void OnNigelFootstep()
	{
		var audioService = GameServices.Get<IAudioService> ();
		audioService.Play3DSoundAtPosition ("NigelsFootstep", _nigelsCar.position);
	}

	public void OnStartDramaticMusic()
	{
		var audioService = GameServices.Get<IAudioService> ();
		_ending = audioService.Play2DSound ("DramaticEndingStart");
	}

	public void OnStartSurgeonMusic()
	{
		var audioService = GameServices.Get<IAudioService>();
		audioService.Play2DSound ("MusicSurgeon");
	}

	public void OnAnimationEnded()
	{
		_bobsCar.SetActive (false);

		_rain.StopAndDestroy ();
		// _ending is set only by OnStartDramaticMusic, so that callback must run before this one.
		_ending.StopAndDestroy ();

		var audioService = GameServices.Get<IAudioService>();
		audioService.Play2DSound ("DramaticEndingEnd");
	}

	public void PlayCreditsSong()
	{
		var audioService = GameServices.Get<IAudioService>();
		var creditsSong = audioService.Play2DSound ("MusicCredits");

		var audioFileService = GameServices.Get<IAudioFileService>();
		creditsSong.MixerGroup = audioFileService.MusicGroup;
		creditsSong.Priority = 0;

		StartCoroutine(AdjustCreditsSongVolume(creditsSong));
	}

	private IEnumerator AdjustCreditsSongVolume(IAudioHandle creditsSong)
	{
		// The original volume is kept so the scaling never compounds: an original of 0.8 with a
		// field value of 0.5 gives 0.4 on every frame until the song stops.
		var originalVolume = creditsSong.Volume;

		while(creditsSong.Active)
		{
			creditsSong.Volume = originalVolume * Mathf.Clamp01(_creditsSongVolume);
			yield return null;
		}
	}

	private static IEnumerator FadeInSound(IAudioHandle sfx, float totalTime)
	{
		// The volume rises linearly from zero. With totalTime 1, after 0.25 s the volume is a
		// quarter of the original, and the fade stops early if the sound ends.
		var originalVolume = sfx.Volume;
		sfx.Volume = 0.0f;

		var t = 0.0f;
		while(t < totalTime && sfx.Active)
		{
			t += Time.deltaTime;
			sfx.Volume = originalVolume * Mathf.Clamp01(t / totalTime);
			yield return null;
		}
	}
}
