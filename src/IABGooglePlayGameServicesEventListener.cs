/*
 * Listens to the Prime31 Google Play Games manager's static events. Start attaches one handler per
 * event, and OnDisable detaches the same set, so each handler's signature must match its event's
 * delegate. Twenty-two handlers ignore their arguments entirely. The other eleven dump their
 * result object, list or dictionary through Prime31.Utils.logObject, but only when
 * Debug.isDebugBuild is true. In a release build, therefore, none of these callbacks has any
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class IABGooglePlayGameServicesEventListener : MonoBehaviour
{
	void Start()
	{
		// Each += stores a delegate to this component's method in a static event, so the manager
		// keeps calling this component until the matching -= runs in OnDisable.
		Prime31.GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		Prime31.GPGManager.authenticationFailedEvent += authenticationFailedEvent;
		Prime31.GPGManager.licenseCheckFailedEvent += licenseCheckFailedEvent;
		Prime31.GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
		Prime31.GPGManager.finishedSharingEvent += finishedSharingEvent;
		Prime31.GPGManager.loadPlayerCompletedEvent += loadPlayerCompletedEvent;
		Prime31.GPGManager.userSignedOutEvent += userSignedOutEvent;
		Prime31.GPGManager.reloadDataForKeyFailedEvent += reloadDataForKeyFailedEvent;
		Prime31.GPGManager.reloadDataForKeySucceededEvent += reloadDataForKeySucceededEvent;
		Prime31.GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
		Prime31.GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
		Prime31.GPGManager.incrementAchievementFailedEvent += incrementAchievementFailedEvent;
		Prime31.GPGManager.incrementAchievementSucceededEvent += incrementAchievementSucceededEvent;
		Prime31.GPGManager.revealAchievementFailedEvent += revealAchievementFailedEvent;
		Prime31.GPGManager.revealAchievementSucceededEvent += revealAchievementSucceededEvent;
		Prime31.GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
		Prime31.GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
		Prime31.GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
		Prime31.GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
		Prime31.GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent += loadCurrentPlayerLeaderboardScoreSucceededEvent;
		Prime31.GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent += loadCurrentPlayerLeaderboardScoreFailedEvent;
		Prime31.GPGManager.allEventsLoadedEvent += allEventsLoadedEvent;
		Prime31.GPGManager.questListLauncherAcceptedQuestEvent += questListLauncherAcceptedQuestEvent;
		Prime31.GPGManager.questClaimedRewardsForQuestMilestoneEvent += questClaimedRewardsForQuestMilestoneEvent;
		Prime31.GPGManager.questCompletedEvent += questCompletedEvent;
		Prime31.GPGManager.allQuestsLoadedEvent += allQuestsLoadedEvent;
		Prime31.GPGManager.snapshotListUserSelectedSnapshotEvent += snapshotListUserSelectedSnapshotEvent;
		Prime31.GPGManager.snapshotListUserRequestedNewSnapshotEvent += snapshotListUserRequestedNewSnapshotEvent;
		Prime31.GPGManager.snapshotListCanceledEvent += snapshotListCanceledEvent;
		Prime31.GPGManager.loadSnapshotSucceededEvent += loadSnapshotSucceededEvent;
		Prime31.GPGManager.loadSnapshotFailedEvent += loadSnapshotFailedEvent;
		Prime31.GPGManager.saveSnapshotSucceededEvent += saveSnapshotSucceededEvent;
		Prime31.GPGManager.saveSnapshotFailedEvent += saveSnapshotFailedEvent;
	}



	/// <summary>
	/// Unity calls OnDisable when the component is disabled and before it is destroyed, so this is
	/// where the static events let go of it. This list must mirror Start's one for one; a handler
	/// left attached would keep being invoked through the static event.
	/// </summary>
	void OnDisable()
	{
		// Remove all the event handlers
		Prime31.GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		Prime31.GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		Prime31.GPGManager.licenseCheckFailedEvent -= licenseCheckFailedEvent;
		Prime31.GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
		Prime31.GPGManager.finishedSharingEvent -= finishedSharingEvent;
		Prime31.GPGManager.loadPlayerCompletedEvent -= loadPlayerCompletedEvent;
		Prime31.GPGManager.userSignedOutEvent -= userSignedOutEvent;
		Prime31.GPGManager.reloadDataForKeyFailedEvent -= reloadDataForKeyFailedEvent;
		Prime31.GPGManager.reloadDataForKeySucceededEvent -= reloadDataForKeySucceededEvent;
		Prime31.GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
		Prime31.GPGManager.unlockAchievementSucceededEvent -= unlockAchievementSucceededEvent;
		Prime31.GPGManager.incrementAchievementFailedEvent -= incrementAchievementFailedEvent;
		Prime31.GPGManager.incrementAchievementSucceededEvent -= incrementAchievementSucceededEvent;
		Prime31.GPGManager.revealAchievementFailedEvent -= revealAchievementFailedEvent;
		Prime31.GPGManager.revealAchievementSucceededEvent -= revealAchievementSucceededEvent;
		Prime31.GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
		Prime31.GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
		Prime31.GPGManager.loadScoresFailedEvent -= loadScoresFailedEvent;
		Prime31.GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
		Prime31.GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent -= loadCurrentPlayerLeaderboardScoreSucceededEvent;
		Prime31.GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent -= loadCurrentPlayerLeaderboardScoreFailedEvent;
		Prime31.GPGManager.allEventsLoadedEvent -= allEventsLoadedEvent;
		Prime31.GPGManager.questListLauncherAcceptedQuestEvent -= questListLauncherAcceptedQuestEvent;
		Prime31.GPGManager.questClaimedRewardsForQuestMilestoneEvent -= questClaimedRewardsForQuestMilestoneEvent;
		Prime31.GPGManager.questCompletedEvent -= questCompletedEvent;
		Prime31.GPGManager.allQuestsLoadedEvent -= allQuestsLoadedEvent;
		Prime31.GPGManager.snapshotListUserSelectedSnapshotEvent -= snapshotListUserSelectedSnapshotEvent;
		Prime31.GPGManager.snapshotListUserRequestedNewSnapshotEvent -= snapshotListUserRequestedNewSnapshotEvent;
		Prime31.GPGManager.snapshotListCanceledEvent -= snapshotListCanceledEvent;
		Prime31.GPGManager.loadSnapshotSucceededEvent -= loadSnapshotSucceededEvent;
		Prime31.GPGManager.loadSnapshotFailedEvent -= loadSnapshotFailedEvent;
		Prime31.GPGManager.saveSnapshotSucceededEvent -= saveSnapshotSucceededEvent;
		Prime31.GPGManager.saveSnapshotFailedEvent -= saveSnapshotFailedEvent;
	}



	/// <summary>
	/// The authentication, license-check, profile-image and sharing callbacks below receive at most
	/// a status, error or path string, and their bodies are empty.
	/// </summary>
	void authenticationSucceededEvent(string param)
	{
	}


	void authenticationFailedEvent(string error)
	{
	}


	void licenseCheckFailedEvent()
	{
	}


	void profileImageLoadedAtPathEvent(string path)
	{
	}
	
	
	void finishedSharingEvent(string errorOrNull)
	{
	}


	/// <summary>
	/// Logs the player info only when it is non-null and the build is a debug build. The error
	/// string is never read, so a failed load leaves no trace here.
	/// </summary>
	void loadPlayerCompletedEvent(Prime31.GPGPlayerInfo playerInfo, string error)
	{
		if(playerInfo != null)
		{
			if(Debug.isDebugBuild)
				Prime31.Utils.logObject(playerInfo);
		}
	}


	/// <summary>
	/// From sign-out through the achievement callbacks, each body is empty; the ids, error strings
	/// and newlyUnlocked flags are accepted only to satisfy the event signatures.
	/// </summary>
	void userSignedOutEvent()
	{
	}


	void reloadDataForKeyFailedEvent(string error)
	{
	}


	void reloadDataForKeySucceededEvent(string param)
	{
	}


	void unlockAchievementFailedEvent(string achievementId, string error)
	{
	}


	void unlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
	}


	void incrementAchievementFailedEvent(string achievementId, string error)
	{
	}


	void incrementAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
	}


	void revealAchievementFailedEvent(string achievementId, string error)
	{
	}


	void revealAchievementSucceededEvent(string achievementId)
	{
	}


	/// <summary>
	/// A failed score submission is ignored; a successful one logs its score report dictionary, in
	/// debug builds only.
	/// </summary>
	void submitScoreFailedEvent(string leaderboardId, string error)
	{
	}


	void submitScoreSucceededEvent(string leaderboardId, Dictionary<string, object> scoreReport)
	{
		if(Debug.isDebugBuild)
			Prime31.Utils.logObject(scoreReport);
	}


	/// <summary>
	/// Failures to load a leaderboard's scores, or the current player's score, are dropped without
	/// logging.
	/// </summary>
	void loadScoresFailedEvent(string leaderboardId, string error)
	{
	}


	/// <summary>
	/// Logs the whole list, so an empty result is still passed to logObject.
	/// </summary>
	void loadScoresSucceededEvent(List<Prime31.GPGScore> scores)
	{
		if(Debug.isDebugBuild)
			Prime31.Utils.logObject(scores);
	}
	

	/// <summary>
	/// Receives a single score object rather than a list, and logs it in debug builds.
	/// </summary>
	void loadCurrentPlayerLeaderboardScoreSucceededEvent(Prime31.GPGScore score)
	{
		if(Debug.isDebugBuild)
			Prime31.Utils.logObject(score);
	}
	

	void loadCurrentPlayerLeaderboardScoreFailedEvent(string leaderboardId, string error)
	{
	}


	/// <summary>
	/// The event and quest callbacks from here to the snapshot section log their payload object or
	/// list in debug builds and do nothing else.
	/// </summary>
	void allEventsLoadedEvent(List<Prime31.GPGEvent> events)
	{
		if(Debug.isDebugBuild)
			Prime31.Utils.logObject(events);
	}
	

	void questListLauncherAcceptedQuestEvent(Prime31.GPGQuest quest)
	{
		if(Debug.isDebugBuild)
			Prime31.Utils.logObject(quest);
	}


	void questClaimedRewardsForQuestMilestoneEvent(Prime31.GPGQuestMilestone milestone)
	{
		if(Debug.isDebugBuild)
			Prime31.Utils.logObject(milestone);
	}


	void questCompletedEvent(Prime31.GPGQuest quest)
	{
		if(Debug.isDebugBuild)
			Prime31.Utils.logObject(quest);
	}


	void allQuestsLoadedEvent(List<Prime31.GPGQuest> quests)
	{
		if(Debug.isDebugBuild)
			Prime31.Utils.logObject(quests);
	}
	

	/// <summary>
	/// Among the snapshot callbacks, only selecting an existing snapshot and a successful load log
	/// something: the metadata or the snapshot. Requesting a new snapshot, cancelling, saving and
	/// every failure are ignored.
	/// </summary>
	void snapshotListUserSelectedSnapshotEvent(Prime31.GPGSnapshotMetadata metadata)
	{
		if(Debug.isDebugBuild)
			Prime31.Utils.logObject(metadata);
	}


	void snapshotListUserRequestedNewSnapshotEvent()
	{
	}


	void snapshotListCanceledEvent()
	{
	}


	/// <summary>
	/// Logs the loaded snapshot object itself in debug builds; nothing here reads its data into the
	/// game.
	/// </summary>
	void loadSnapshotSucceededEvent(Prime31.GPGSnapshot snapshot)
	{
		if(Debug.isDebugBuild)
			Prime31.Utils.logObject(snapshot);
	}


	void loadSnapshotFailedEvent(string error)
	{
	}


	void saveSnapshotSucceededEvent()
	{
	}


	void saveSnapshotFailedEvent(string error)
	{
	}
}
