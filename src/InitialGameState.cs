/*
 * Loads the main menu when the state is entered. It hides the stats bar and asks the level
 * transition service for the menu. When that finishes, it fades the splash screen, hides the pad
 * splash's parent object, puts the main menu on its title screen and switches the state machine to
 * the main menu state. A separate intro path shows the quote only when ShowQuote is set and the
 * locale is English. A quote-faded signal leads to the same menu load.
 */
using Assets.Scripts.Core;
using Constants = Assets.Scripts.Core.Constants;
using Engine.Systems.FSM;
using Engine.Activity;
using Assets.Scripts.Utils;

using Engine.Services;
using ZenriVik;
using ZenriVik.Services;
using ZenriVik.Serialization;
using UnityEngine;


public class InitialGameState : GameState
{
	[SerializeField]
    SplashScreenUI _splashScreen;
	public bool ShowQuote = false;
	[SerializeField]
	SlideUITweener _useAPadSplashScreen;
	[SerializeField]
	IntroQuoteUI _introQuotUI;

	[ExposedMethod("ShowIntroQuote")]
	public string TestShowIntroQuote = "ShowIntroQuote";
	[ExposedMethod("HideIntroQuote")]
	public string TestHideIntroQuote = "HideIntroQuote";

	[SerializeField]
	float _padSplashInDuration = .5f;
	[SerializeField]
	float _padSplashOutDuration = .5f;

    protected override void OnInit ( ) {
        base.OnInit ( );
		// The handler ignores the signal's contents; the quote having faded is enough to start the
		// menu load.
		AddSignalHandler<IntroQuoteFadedSignal>(OnIntroQuoteDisplayed);
    }
	private void OnIntroQuoteDisplayed(IStateSignal stateSignal)
	{
		LoadMainMenu();
	}

    protected override void OnEnter ( ) {

        base.OnEnter ( );

		LTGame.Instance.HUDView.StatsBar.Hide(false);

		LoadMainMenu();
    }
    void OnMainMenuLoaded () {
		GoToMainMenu ( );   
    }
	void ShowIntroUI () {
		if (ShowQuote) {
			// Non-English locales skip the quote: it is hidden and the menu load starts at once.
			if (GameServices.Get<LocalizationService>().CurrentLocale == Locale.English)
			{
				ShowIntroQuote();
			}
			else
			{
				HideIntroQuote();
				LoadMainMenu ( );
			}
		} else {
			ShowPadSplash();
		}
	}
	void ShowIntroQuote () {
		_useAPadSplashScreen.gameObject.SetActive(false);

		if (_introQuotUI != null)
			_introQuotUI.ShowQuote();
	}
	void HideIntroQuote () {
		if (_introQuotUI != null)
			_introQuotUI.HideQuote();
	}
	void ShowPadSplash () {
		if(_useAPadSplashScreen != null){
			_useAPadSplashScreen.SlideIn(_padSplashInDuration);
		}
	}
	void HidePadSplash () {
		if(_useAPadSplashScreen != null){
			_useAPadSplashScreen.SlideOut(_padSplashOutDuration);
			_splashScreen.Dismiss();
		}
	}

    protected override void OnExecute ( ) {

    }

    void LoadMainMenu () {
        // OnMainMenuLoaded is the completion callback, so the title screen and state change wait
        // until the transition has finished.
        GameServices.Get<ILevelTransition>().TransitionToMenu ( 0f, 1f, OnMainMenuLoaded );
    }

    void GoToMainMenu () {

		if (LTGame.Instance.SplashScreenUI != null)
			LTGame.Instance.SplashScreenUI.FadeOut(0.1f);

		if (_useAPadSplashScreen != null) {
			// This deactivates the tweener's parent, so the whole pad splash hierarchy is hidden,
			// not just the tweener.
			_useAPadSplashScreen.transform.parent.gameObject.SetActive(false);
		}

		LTGame.MainMenuLogic.Goto ( ZenriVik.UI.MainMenuStates.Title );
		
        // The state change comes last, after the menu UI is already on its title screen.
        GotoState ( GameLogic.States.MainMenu );
    }
}
