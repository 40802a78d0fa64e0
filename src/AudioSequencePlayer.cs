/*
 * Plays the nodes of an AudioSequence one after another, starting each clip as its own coroutine
 * and moving to the next when that clip has 0.05 seconds left, so consecutive clips overlap
 * slightly. A looping node holds the sequence while its clip keeps playing, normally until Stop is
 * called. With Loop set, the whole list repeats.
 */
using System.Collections;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.Audio;

public class AudioSequencePlayer : MonoBehaviour
{
	public AudioMixerGroup MixerGroup;
	public bool Loop = false;

	private IAudioHandle m_activeNode;
	private bool m_interrupted = false;
	public int Priority = 128;

	public void Play(AudioSequence sequence)
	{
		StartCoroutine(PlayRoutine(sequence));
	}

	public void Stop()
	{
		if(m_activeNode != null)
		{
			m_activeNode.StopAndDestroy();
			m_activeNode = null;
			StopAllCoroutines();
		}

		m_interrupted = true;
	}

	private IEnumerator PlayRoutine(AudioSequence sequence)
	{
		m_interrupted = false;

		bool finished;

		do
		{ 
			foreach(AudioSequenceNode node in sequence.Nodes)
			{
				finished = false;
				StartCoroutine(PlayClip(node, () => finished = true));

				while(finished == false)
				{
					yield return null;
				}

				if(m_interrupted)
				{
					yield break;
				}
			}
		} while (Loop);

		Stop();
	}

	private IEnumerator PlayClip(AudioSequenceNode node, System.Action onFinished)
	{
		IAudioService service = GameServices.Get<IAudioService>();

		IAudioHandle handle = service.Play2DSound(node.ClipId);
		// The handle is kept after playback so this coroutine can wait out the tail and destroy it
		// itself.
		handle.DestroyWhenFinished = false;
		handle.Loop = node.IsLooping;
		handle.MixerGroup = MixerGroup;
		handle.Priority = Priority;
		m_activeNode = handle;

		while(handle.IsPlaying && (handle.Loop || handle.RemainingTime > 0.05f))
		{
			yield return null;
		}

		onFinished.SafeInvoke();

		while(handle.IsPlaying)
		{
			yield return null;
		}

		handle.StopAndDestroy();
	}
}
