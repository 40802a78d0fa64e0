// Stand-in for Prime31's Google Play Game Services plugin (GPGManager events, PlayGameServices, GPG* types): never signed in, every request fails.
using System;
#pragma warning disable CS0067 // events that never fire here
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;

namespace Prime31
{
    public class GPGPlayerInfo { public string playerId; public string name; public string avatarUrl256; }
    public class GPGScore { public string leaderboardId; public string playerId; public string displayName; public long value; public string formattedScore; public int rank; }
    public class GPGEvent { public string eventId; public string name; public long count; }
    public class GPGQuest { public string questId; public string name; public string questDescription; }
    public class GPGQuestMilestone { public string questMilestoneId; public string questId; public byte[] rewardData; }
    public class GPGSnapshotMetadata { public string name; public string description; public long lastModifiedTimestamp; }
    public class GPGSnapshot { public GPGSnapshotMetadata metadata; public bool hasDataAvailable; public byte[] snapshotData; }
    public enum GPGSnapshotConflictPolicy { MANUAL, LONGEST_PLAYTIME, LAST_KNOWN_GOOD, MOST_RECENTLY_MODIFIED }

    public static class GPGManager
    {
        public static event Action<string> authenticationSucceededEvent;
        public static event Action<string> authenticationFailedEvent;
        public static event Action licenseCheckFailedEvent;
        public static event Action<string> profileImageLoadedAtPathEvent;
        public static event Action<string> finishedSharingEvent;
        public static event Action<GPGPlayerInfo, string> loadPlayerCompletedEvent;
        public static event Action userSignedOutEvent;
        public static event Action<string> reloadDataForKeyFailedEvent;
        public static event Action<string> reloadDataForKeySucceededEvent;
        public static event Action<string, string> unlockAchievementFailedEvent;
        public static event Action<string, bool> unlockAchievementSucceededEvent;
        public static event Action<string, string> incrementAchievementFailedEvent;
        public static event Action<string, bool> incrementAchievementSucceededEvent;
        public static event Action<string, string> revealAchievementFailedEvent;
        public static event Action<string> revealAchievementSucceededEvent;
        public static event Action<string, string> submitScoreFailedEvent;
        public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
        public static event Action<string, string> loadScoresFailedEvent;
        public static event Action<List<GPGScore>> loadScoresSucceededEvent;
        public static event Action<GPGScore> loadCurrentPlayerLeaderboardScoreSucceededEvent;
        public static event Action<string, string> loadCurrentPlayerLeaderboardScoreFailedEvent;
        public static event Action<List<GPGEvent>> allEventsLoadedEvent;
        public static event Action<GPGQuest> questListLauncherAcceptedQuestEvent;
        public static event Action<GPGQuestMilestone> questClaimedRewardsForQuestMilestoneEvent;
        public static event Action<GPGQuest> questCompletedEvent;
        public static event Action<List<GPGQuest>> allQuestsLoadedEvent;
        public static event Action<GPGSnapshotMetadata> snapshotListUserSelectedSnapshotEvent;
        public static event Action snapshotListUserRequestedNewSnapshotEvent;
        public static event Action snapshotListCanceledEvent;
        public static event Action<GPGSnapshot> loadSnapshotSucceededEvent;
        public static event Action<string> loadSnapshotFailedEvent;
        public static event Action saveSnapshotSucceededEvent;
        public static event Action<string> saveSnapshotFailedEvent;

        static readonly Queue<Action> s_pending = new Queue<Action>();

        static GPGManager() { EngineLoop.FrameStarted += Flush; }

        // Google Play answers asynchronously: the failures reach their listeners at the start of the next frame.
        static void Later(Action raise) { s_pending.Enqueue(raise); }

        static void Flush()
        {
            while (s_pending.Count > 0) s_pending.Dequeue()();
        }

        internal const string NotSignedIn = "Google Play Game Services is not available here: not signed in";

        internal static void FailAuthentication() { Later(() => { var e = authenticationFailedEvent; if (e != null) e(NotSignedIn); }); }
        internal static void FailSubmitScore(string id) { Later(() => { var e = submitScoreFailedEvent; if (e != null) e(id, NotSignedIn); }); }
        internal static void FailUnlockAchievement(string id) { Later(() => { var e = unlockAchievementFailedEvent; if (e != null) e(id, NotSignedIn); }); }
        internal static void FailLoadSnapshot() { Later(() => { var e = loadSnapshotFailedEvent; if (e != null) e(NotSignedIn); }); }
        internal static void FailSaveSnapshot() { Later(() => { var e = saveSnapshotFailedEvent; if (e != null) e(NotSignedIn); }); }
    }

    public static class PlayGameServices
    {
        public static bool isSignedIn() { return false; }
        /// <summary>Never signed in here: there is no local player.</summary>
        public static GPGPlayerInfo getLocalPlayerInfo() { return null; }
        /// <summary>Sign-in can't be had here: authenticationFailedEvent follows.</summary>
        public static void attemptSilentAuthentication() { GPGManager.FailAuthentication(); }
        public static void authenticate() { GPGManager.FailAuthentication(); }
        public static void signOut() { }
        public static void submitScore(string leaderboardId, long score, string scoreTag = "") { GPGManager.FailSubmitScore(leaderboardId); }
        /// <summary>Not signed in: unlockAchievementFailedEvent follows.</summary>
        public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { GPGManager.FailUnlockAchievement(achievementId); }
        public static void showAchievements() { Debug.Log("Google Play achievements UI (not available here)"); }
        public static void showLeaderboards() { Debug.Log("Google Play leaderboards UI (not available here)"); }
        public static void showLeaderboard(string leaderboardId) { Debug.Log("Google Play leaderboard UI (not available here): " + leaderboardId); }
        public static void loadSnapshot(string snapshotName) { GPGManager.FailLoadSnapshot(); }
        public static void saveSnapshot(string snapshotName, bool createIfMissing, byte[] data, string description, GPGSnapshotConflictPolicy conflictPolicy) { GPGManager.FailSaveSnapshot(); }
        public static void deleteSnapshot(string snapshotName) { }
    }
}
