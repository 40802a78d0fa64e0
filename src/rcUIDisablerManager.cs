/*
 * Central point for rcUIDisabler components. It keeps each registered disabler once in a list and
 * applies queued visibility changes. It can also force every disabler of one type on or off at
 * once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class rcUIDisablerManager : MonoBehaviour
{
	#region Class Members
	private static rcUIDisablerManager _instance;
	private Queue<rcUIDisabler> itemsToDisable = new Queue<rcUIDisabler>();
	private List<rcUIDisabler> uiDisablers = new List<rcUIDisabler>();
	#endregion

	#region Class Properties
	public static rcUIDisablerManager Instance
	{
		get { return _instance; }
	}
	#endregion

	#region Unity Functions
	void Awake()
	{
		// The last instance to wake becomes Instance, and disablers read it in their Start.
		_instance = this;
	}
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
		// At most one queued disabler is applied per frame, so three changes queued together
		// finish over three frames.
		if(itemsToDisable.Count < 1)
		{
			return;
		}
		
		rcUIDisabler curDisabler = itemsToDisable.Dequeue();
		curDisabler.SetActiveValue();
	}
	#endregion

	public void AddUIDisablerToQueue(rcUIDisabler objectToDisable)
	{
		itemsToDisable.Enqueue(objectToDisable);
	}

	public void AddUIDisablerToMainList(rcUIDisabler disablerToCache)
	{
		if(!uiDisablers.Contains(disablerToCache))
		{
			uiDisablers.Add(disablerToCache);
		}
	}

	public void ForceAwake(rcUIDisabler.DisablerType typeToWakeUp)
	{
		// Bypasses the queue: matching disablers change immediately, whatever their transition
		// state.
		for(int i = 0; i < uiDisablers.Count; i++)
		{
			rcUIDisabler cur = uiDisablers[i];
			if(cur.disablerType == typeToWakeUp)
			{
				cur.SetActiveValue(true);
			}
		}
	}

	public void ForceKill(rcUIDisabler.DisablerType typeToWakeUp)
	{
		for(int i = 0; i < uiDisablers.Count; i++)
		{
			rcUIDisabler cur = uiDisablers[i];
			if(cur.disablerType == typeToWakeUp)
			{
				cur.SetActiveValue(false);
			}
		}
	}
}
