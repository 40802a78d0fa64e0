using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tabs of the level-select calendar, one per game mode, in order: the selected mode's tab is raised, a tab
/// just unlocked shows a particle until it is visited, and a locked mode's tab is hidden.
/// </summary>
public class CalendarTabsController : MonoBehaviour
{
	[Serializable]
	public class Tab
	{
		public LTGameMode Mode;
		public GameObject Root;
		public GameObject SelectedHighlight;
		public GameObject NewUnlockParticle;
	}

	[SerializeField]
	private List<Tab> _tabs = new List<Tab>();

	public IList<Tab> Tabs
	{
		get { return _tabs; }
	}

	public LTGameMode GetTabToTheLeftOf(LTGameMode mode)
	{
		return Neighbour(mode, -1);
	}

	public LTGameMode GetTabToTheRightOf(LTGameMode mode)
	{
		return Neighbour(mode, 1);
	}

	public void HideNewUnlockParticle(LTGameMode mode)
	{
		var tab = Find(mode);
		if (tab != null && tab.NewUnlockParticle != null)
		{
			tab.NewUnlockParticle.SetActive(false);
		}
	}

	public void UpdateTabs(LTGameMode selectedMode)
	{
		foreach (var tab in _tabs)
		{
			if (tab.Root != null)
			{
				tab.Root.SetActive(LTProgress.HasUnlockedMode(tab.Mode));
			}
			if (tab.SelectedHighlight != null)
			{
				tab.SelectedHighlight.SetActive(tab.Mode == selectedMode);
			}
		}
	}

	/// <summary>
	/// The nearest unlocked mode in the direction; the mode itself when there is none.
	/// </summary>
	private LTGameMode Neighbour(LTGameMode mode, int direction)
	{
		int index = _tabs.FindIndex(t => t.Mode == mode);
		if (index < 0)
		{
			return mode;
		}
		for (int i = index + direction; i >= 0 && i < _tabs.Count; i += direction)
		{
			if (LTProgress.HasUnlockedMode(_tabs[i].Mode))
			{
				return _tabs[i].Mode;
			}
		}
		return mode;
	}

	private Tab Find(LTGameMode mode)
	{
		return _tabs.Find(t => t.Mode == mode);
	}
}
