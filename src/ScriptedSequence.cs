/*
 * Base for timed sequences: subclasses implement OnPlay and OnStop, and call OnCompleted to stop
 * and raise Completed.
 */
using UnityEngine;

using System;

public abstract class ScriptedSequence : MonoBehaviour
{
	public event Action<ScriptedSequence> Completed;
	public bool IsPlaying { get; private set; }

	public abstract float DurationSec { get; }

	/// <summary>
	/// Stops first, so Completed handlers see IsPlaying false and may call Play again.
	/// </summary>
	protected void OnCompleted()
	{
		Stop();

		if ( Completed != null )
		{
			Completed( this );
		}
	}

	public void Play()
	{
		if ( IsPlaying ) return;
		Stop();
		OnPlay();
		IsPlaying = true;
	}

	public void Stop()
	{
		if ( !IsPlaying ) return;
		OnStop();
		IsPlaying = false;
	}

	protected virtual void OnPlay() {}
	protected virtual void OnStop() {}
}
