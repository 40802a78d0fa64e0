/*
 * The space battle's music: the intro plays with the cinematic; when control is handed over the
 * intro fades out and the battle theme loops.
 */
using System.Collections;
using UnityEngine;

public class May4thMusic : MonoBehaviour
{
	[SerializeField]
	private AudioSource _intro;

	[SerializeField]
	private AudioSource _loop;

	[SerializeField]
	private float _fadeTime = 2f;

	public void PlayLooping()
	{
		if (_loop == null || _loop.isPlaying)
		{
			return;
		}
		_loop.loop = true;
		_loop.Play();
	}

	public void StartFadeMusicCoroutine()
	{
		StartCoroutine(FadeMusic());
	}

	private IEnumerator FadeMusic()
	{
		if (_intro == null)
		{
			yield break;
		}

		float startVolume = _intro.volume;
		float time = 0f;
		while (time < _fadeTime)
		{
			time += Time.deltaTime;
			_intro.volume = Mathf.Lerp(startVolume, 0f, time / _fadeTime);
			yield return null;
		}
		_intro.Stop();
		_intro.volume = startVolume;
	}
}
