/*
 * A countdown polled by its owner: Update adds the frame's game time while it runs, and Expired is
 * raised once when Duration has passed. StartTimer starts a fresh countdown of Duration.
 */
using System;
using UnityEngine;

public class CountdownTimer
{
	public event Action Expired;

	private bool _running;

	public CountdownTimer()
	{
	}

	public CountdownTimer(float duration)
	{
		Duration = duration;
	}

	public float Duration { get; set; }

	public float ElapsedTime { get; private set; }

	public float RemainingTime
	{
		get { return Mathf.Max(0f, Duration - ElapsedTime); }
	}

	public bool IsRunning
	{
		get { return _running; }
	}

	public void Reset()
	{
		ElapsedTime = 0f;
	}

	public void StartTimer()
	{
		ElapsedTime = 0f;
		_running = true;
	}

	public void StopTimer()
	{
		_running = false;
	}

	public void Update()
	{
		if (!_running)
		{
			return;
		}

		ElapsedTime = Mathf.Min(Duration, ElapsedTime + Time.deltaTime);
		if (ElapsedTime >= Duration)
		{
			_running = false;
			Expired.SafeInvoke();
		}
	}
}
