/*
 * Reacts to level reloads and next-level loads at the end of a story level, and decides whether to
 * show the store review prompt after a RateAppSignal. The decision uses the first-launch timestamp
 * from PlayerPrefs, the number of levels in the session, and the grade carried by the signal.
 */
using Engine.Messaging;
using Engine.Systems.FSM;
using ZenriVik;
using Prime31;
using System;
using UnityEngine;

public class StoryGameEndState : GameEndState
{
	protected override void OnInit()
	{
		base.OnInit();

		AddSignalHandler<RateAppSignal>(OnRateApp);
	}

	protected override void OnLevelReloaded()
	{
		base.OnLevelReloaded();
        GotoState(GameLogic.States.GamePlay);
	}

	protected override void OnNextLevelLoaded()
	{
        base.OnNextLevelLoaded();
        GotoState( GameLogic.States.LevelIntro );
	}

	void OnRateApp(ISignal stateSignal)
	{
		// If the timestamp is missing or cannot be parsed, no prompt is shown.
		if(!PlayerPrefs.HasKey("FirstLaunchTimeStamp"))
			return;

		string firstLaunchTimeStamp = PlayerPrefs.GetString("FirstLaunchTimeStamp");
		long value = 0;
		if(!long.TryParse(firstLaunchTimeStamp, out value))
			return;

		// The stored string is a DateTime.ToBinary value, not a formatted date.
		var installOffsetDate = DateTime.FromBinary(value);
		var signal = (RateAppSignal)stateSignal;
		TimeSpan daysSinceInstall = TimeSpan.FromDays(2);
		// From two days after first launch the grade must be A or lower in enum order; before
		// that, C or lower is enough. Both cases also need more than two levels in the session.
		if((DateTime.Now - installOffsetDate) >= daysSinceInstall)
		{
			if(LTGame.Instance.Session.LevelCount > 2
			   && signal.Grade <= EGrades.A)
			{
				DoRateApp();
			}
		}
		else
		{
		   	if(LTGame.Instance.Session.LevelCount > 2
			   && signal.Grade <= EGrades.C)
			{
				DoRateApp();
			}
		}
	}

	void DoRateApp()
	{
		var localized = GameServices.Get<LocalizationService>();
		string title = localized.GetString("rateApp");
		string message = localized.GetString("rateTheApp");
		string rateButtonTitle = localized.GetString("rateNow");
		string remindButtonTitle = localized.GetString("rateRemind");
		string cancelButtonTitle = localized.GetString("neverAskAgain");

		RateAppBinding.askForReview(0,
			48,
			120,
			title,
			message,
			rateButtonTitle,
			remindButtonTitle,
			cancelButtonTitle,
			isAmazonStore: false);
	}
}
