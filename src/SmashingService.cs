/*
 * Throttles smash requests. Queued smashables are released at most one per frame, and only while
 * fewer than _smashesPerInterval smashes are logged in the last _minSmashInterval seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SmashingService : MonoBehaviour, IService, IGameService
{
	[SerializeField]
	private float _smashesPerInterval = 3f;

	[SerializeField]
	private float _minSmashInterval = 2f;

	private Queue<KeyValuePair<Smashable, System.Action>> m_pendingSmashables = new Queue<KeyValuePair<Smashable, System.Action>>();
	private History<float> m_smashLog = new History<float>(10);

	public void QueueSmash(Smashable smashable, System.Action onSmashed = null)
	{
		m_pendingSmashables.Enqueue(new KeyValuePair<Smashable, System.Action>(smashable, onSmashed));
		// Running Update at once lets a smash happen in the same frame it is queued.
		Update();
	}

	void Start()
	{
		m_smashLog.Store(Time.timeSinceLevelLoad);
	}

	void Update()
	{
		if (!GameManager.Instance.Playable) {
			return;
		}
		// With the defaults, smashes at 10.0, 10.5 and 11.0 block one at 11.8, but one at 12.1 is
		// allowed.
		float smashesInLastInterval = m_smashLog.Entries == null ? 0 : m_smashLog.Entries.Count(f => Time.timeSinceLevelLoad - f < _minSmashInterval);
		if(smashesInLastInterval < _smashesPerInterval && m_pendingSmashables.Count > 0)
		{
			KeyValuePair<Smashable, System.Action> pendingSmashable = m_pendingSmashables.Dequeue();
			// A null entry is dropped without calling its callback or logging a smash.
			if(pendingSmashable.Key != null)
			{
				pendingSmashable.Key.Smash();
				pendingSmashable.Value.SafeInvoke();
				m_smashLog.Store(Time.timeSinceLevelLoad);
			}
		}
	}
	public void RestartService () {
		m_pendingSmashables.Clear();
		m_smashLog.Clear();
	}
}
