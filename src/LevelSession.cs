/*
 * Holds one level run's venue, mode, score and start time. Duration counts from construction using
 * Time.time, and IsRunning starts false and changes only through Begin and End.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSession
{
	public float StartTime;

	public LTScore Score = new LTScore();
	public List<string> UnlockedItems;

	public LevelSession(LTVenue venue, LTGameMode mode)
	{
		LTVenue = venue;
		GameMode = mode;

		StartTime = Time.time;
	}

	public LTVenue LTVenue { get; private set; }

	public LTGameMode GameMode { get; set; }

	public bool IsRunning { get; private set; }

	public float Duration
	{
		get
		{
			return Time.time - StartTime;
		}
	}

	public void Begin()
	{
		IsRunning = true;
	}

	public void End()
	{
		IsRunning = false;
	}
}
