/*
 * Main menu screen whose actions are sent as LTGame broadcasts. Closing settings sends
 * HideSettingsMenu, and quitting opens the settings overlay on its Quit option; the remaining
 * handlers and InitScreen do nothing.
 */
using Holoville.HOTween;
using ZenriVik;
using ZenriVik.Debugging;
using ZenriVik.MainMenu;
using ZenriVik.Project;
using ZenriVik.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour,IUIScreen
{
	public void InitScreen()
	{
	}
	
	public void CloseSettingsMenu()
	{
		LTGame.Broadcast(new HideSettingsMenu());
	}
	
	public void OpenLevelSelect()
	{
	}
	
	public void OpenSettingsMenu()
	{
	}
	
	public void OpenLeaderboard()
	{
	}
	
	public void QuitGame()
	{
		LTGame.Broadcast(new ShowSettingsMenu(OverlayMenuOptions.Quit));
	}
}
