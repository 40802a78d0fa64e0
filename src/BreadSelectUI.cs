/*
 * Slide-in panel that shows the selected bread's localized name. Its buttons broadcast either
 * going back or starting a level with the menu's selected venue and mode.
 */
using UnityEngine;
using ZenriVik;

[RequireComponent(typeof(SlideUITweener))]
public class BreadSelectUI : MonoBehaviour {
	[SerializeField] private UITextLocalizer _nameText;
		
	/// <summary>
	/// The key is "breadName" followed by the enum value's name.
	/// </summary>
	public ZenriVik.BreadTypes SelectedBread{ set{  _nameText.SetStringKey("breadName" + value);} }
	
	protected void Awake()
	{
		GetComponent<SlideUITweener>().SlideOut(0);	
	}
	
	public bool Active{
		set{
			if(value)
				GetComponent<SlideUITweener>().SlideIn();
			else
				GetComponent<SlideUITweener>().SlideOut();			
		}
	}
	
	public void BackButtonClicked()
	{
		LTGame.Broadcast(new BackFromBreadSelectionSignal());
	}
	
	public void BreadNameClicked()
	{
		LTGame.Broadcast(new StartLevelSignal(MainMenuState.SelectedVenue, MainMenuState.SelectedMode));
	}
	
	public class BackFromBreadSelectionSignal : Engine.Systems.FSM.IStateSignal{}
}
