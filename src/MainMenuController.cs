/*
 * Tracks which of four main-menu options is selected by mapping each OverlayMenuOptions value to
 * its MainMenuOption, so changing Selection deselects the old option and selects the new one.
 */
using System.Collections.Generic;
using ZenriVik.Debug;
using ZenriVik.Debugging;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour 
{
	public MainMenuOption StartOption;
	public MainMenuOption LeaderboardOption;
	public MainMenuOption SettingsOption;
	public MainMenuOption QuitOption;

	public OverlayMenuOptions Selection
	{
		get
		{
			return m_selection;
		}
		set
		{
			if(m_selection != value)
			{
				// The old value is looked up before the new one, so both must be among the four
				// keys added in Awake; a missing key makes the Dictionary lookup throw
				// KeyNotFoundException.
				Button(m_selection).Select = false;

				m_selection = value;

				Button(m_selection).Select = true;
			}
		}
	}

	public MainMenuOption Button(OverlayMenuOptions option)
	{
		return m_optionsByType[option];
	}

	private Dictionary<OverlayMenuOptions,MainMenuOption> m_optionsByType = new Dictionary<OverlayMenuOptions, MainMenuOption>();

	private OverlayMenuOptions m_selection;
	
	private void Awake()
	{
		m_optionsByType.Add(OverlayMenuOptions.Resume,StartOption);
		m_optionsByType.Add(OverlayMenuOptions.Leaderboard,LeaderboardOption);
		m_optionsByType.Add(OverlayMenuOptions.Settings,SettingsOption);
		m_optionsByType.Add(OverlayMenuOptions.Quit,QuitOption);
    }
}
