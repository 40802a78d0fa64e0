/*
 * Unlocks Steam achievements for the game's LTAchievements values, holding unlock requests until
 * Steam's user stats are available. The constructor maps each enum value to its Steam API name. It
 * then either starts the connection work at once or waits for SteamworksDotNet.Connected.
 * OnConnected registers callbacks and asks Steam for the current stats. When that asynchronous
 * reply succeeds, OnUserStatsReceived marks the provider ready and replays each achievement
 * waiting in _pending. Once ready, UnlockAchievement reads Steam's current state, sets the
 * achievement only if it is not yet earned, and stores the stats.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class SteamAchievementsProvider : AchievementsProvider
{
    /// <summary>
    /// Becomes true only after a UserStatsReceived_t reply with k_EResultOK, and nothing resets it;
    /// until then UnlockAchievement queues requests instead of calling Steam.
    /// </summary>
    private bool _ready = false;

    /// <summary>
    /// Both callback objects are kept in fields once OnConnected creates them, so they stay
    /// referenced for as long as the provider lives.
    /// </summary>
    private Steamworks.Callback<UserAchievementStored_t> _achievementsStoredCallback;
    private Callback<UserStatsReceived_t> _userStatsReceivedCallback;

    public SteamAchievementsProvider()
    {
        // If Steam is already up, callback registration and the stats request happen during
        // construction; otherwise they wait for the Connected event.
        if (SteamworksDotNet.Initialized == true)
        {
            OnConnected();
        }
        else
        {
            SteamworksDotNet.Connected += OnConnected;
        }

        // The dictionary comes from its field initializer, which runs before this body, so it can
        // be filled here even though it is declared further down. Each string is the API name
        // handed to SteamUserStats. An enum value missing from this map is ignored by
        // UnlockAchievement without a log, and adding the same value twice would throw.
        _achievementsId.Add(LTAchievements.APPOneStoryLevel, "APPOneStoryLevel");
        _achievementsId.Add(LTAchievements.APPOneCheeseHuntLevel, "APPOneCheeseHuntLevel");
        _achievementsId.Add(LTAchievements.APPOneDemolishLevel, "APPOneDemolishLevel");
        _achievementsId.Add(LTAchievements.APPOneCircuitLevel, "APPOneCircuitLevel");
        _achievementsId.Add(LTAchievements.APPOneZeroGravityLevel, "APPOneZeroGravityLevel");
        _achievementsId.Add(LTAchievements.CompleteAllStoryLevels, "CompleteAllStoryLevels");
        _achievementsId.Add(LTAchievements.CompleteAllCheeseHuntLevels, "CompleteAllCheeseHuntLevels");
        _achievementsId.Add(LTAchievements.CompleteAllDemolishLevels, "CompleteAllDemolishLevels");
        _achievementsId.Add(LTAchievements.CompleteAllCircuitLevels, "CompleteAllCircuitLevels");
        _achievementsId.Add(LTAchievements.CompleteAllZeroGravityLevels, "CompleteAllZeroGravityLevels");
        _achievementsId.Add(LTAchievements.APPAllStoryLevels, "APPAllStoryLevels");
        _achievementsId.Add(LTAchievements.APPAllCheeseHuntLevels, "APPAllCheeseHuntLevels");
        _achievementsId.Add(LTAchievements.APPAllDemolishLevels, "APPAllDemolishLevels");
        _achievementsId.Add(LTAchievements.APPAllCircuitLevels, "APPAllCircuitLevels");
        _achievementsId.Add(LTAchievements.APPAllZeroGravityLevels, "APPAllZeroGravityLevels");
        _achievementsId.Add(LTAchievements.LaunchRocket, "LaunchRocket");
        _achievementsId.Add(LTAchievements.BreakTelevision, "BreakTelevision");
        _achievementsId.Add(LTAchievements.TurnOnHairdryer, "TurnOnHairdryer");
        _achievementsId.Add(LTAchievements.TurnOnChainsaw, "TurnOnChainsaw");
        _achievementsId.Add(LTAchievements.TurnOnLawnmower, "TurnOnLawnmower");
        _achievementsId.Add(LTAchievements.StartCar, "StartCar");
        _achievementsId.Add(LTAchievements.StoryRunFullEdibilityWithNoInvincibilityCheat, "StoryRunFullEdibilityWithNoInvincibilityCheat");
        _achievementsId.Add(LTAchievements.CheeseHuntRunFullIntegrity, "CheeseHuntRunFullIntegrity");
        _achievementsId.Add(LTAchievements.ZeroGravityRunLowFuel, "ZeroGravityRunLowFuel");
        _achievementsId.Add(LTAchievements.StoryRunWithInvincibilityCheat, "StoryRunWithInvincibilityCheat");
        _achievementsId.Add(LTAchievements.StoryRunBothSidesWithJam, "StoryRunBothSidesWithJam");
        _achievementsId.Add(LTAchievements.StoryRunLowEdibility, "StoryRunLowEdibility");
        _achievementsId.Add(LTAchievements.AirborneForNSeconds, "AirborneForNSeconds");
        _achievementsId.Add(LTAchievements.ClimbGarbageTruckInStoryMode, "ClimbGarbageTruckInStoryMode");
        _achievementsId.Add(LTAchievements.ToastFromTwoDifferentBurners, "ToastFromTwoDifferentBurners");
        _achievementsId.Add(LTAchievements.KnockSaltDown, "KnockSaltDown");
        _achievementsId.Add(LTAchievements.SkateWithWholemealBread, "SkateWithWholemealBread");
        _achievementsId.Add(LTAchievements.StoryRunBothSidesWithButter, "StoryRunBothSidesWithButter");
        _achievementsId.Add(LTAchievements.BecomeInedible, "BecomeInedible");
        _achievementsId.Add(LTAchievements.May4thComplete, "May4thComplete");
        _achievementsId.Add(LTAchievements.TF2CompleteFridge, "TF2CompleteFridge");
        _achievementsId.Add(LTAchievements.TF2CompleteSafe, "TF2CompleteSafe");
    }

    private void OnConnected()
    {
        _achievementsStoredCallback =
        Callback<UserAchievementStored_t>.Create(
            OnAchievementStored);

        _userStatsReceivedCallback =
        Callback<UserStatsReceived_t>.Create(
            OnUserStatsReceived);

        // Starts the asynchronous request whose answer arrives in OnUserStatsReceived. A false
        // return is only logged and nothing here retries it, while _ready changes only in
        // OnUserStatsReceived.
        if (!SteamUserStats.RequestCurrentStats())
        {
            Logging.LogWarning("Current stats could not be requested!", LogTag.STEAM_API);
        }
    }

    /// <summary>
    /// Takes no action on the store confirmation; the outcome of an unlock is logged from the
    /// immediate return values in UnlockAchievement.
    /// </summary>
    private static void OnAchievementStored(UserAchievementStored_t param)
    {
    }

    // When we're requesting the stats, we need to wait for the
    // asynchronous call _userStatsReceivedCallback to return before
    // getting and setting any achievements.
    private void OnUserStatsReceived(UserStatsReceived_t param)
    {
        // A failed reply leaves _ready false, so later unlocks keep collecting in _pending.
        if (param.m_eResult != EResult.k_EResultOK)
        {
            Logging.LogError("RequestCurrentStats - failed, " + param.m_eResult, LogTag.STEAM_API);
            return;
        }

        Logging.Log("Achievements ready", LogTag.STEAM_API);

        _ready = true;

        // _ready is already true here, so each UnlockAchievement call goes straight to Steam and
        // never adds to _pending, which keeps the set from changing during this loop.
        foreach (var pending in _pending)
        {
            UnlockAchievement(pending);
        }

        _pending.Clear();
    }

    /// <summary>
    /// Achievements requested before stats arrived; because it is a set, asking for the same
    /// achievement several times queues it once.
    /// </summary>
    private readonly HashSet<LTAchievements> _pending = new HashSet<LTAchievements>();

    private readonly Dictionary<LTAchievements, string> _achievementsId = new Dictionary<LTAchievements, string>();

    public void UnlockAchievement(LTAchievements achievement)
    {
        if (_ready)
        {
            if (_achievementsId.ContainsKey(achievement))
            {
                bool isCompleted;
                // Asks Steam whether the achievement is already earned, so an earned one is not
                // set and stored again.
                bool status = SteamUserStats.GetAchievement(_achievementsId[achievement], out isCompleted);
                if (!status)
                {
                    // Just log if the status is false and assume its incomplete, we dont really care if this fails as its safety checking.
                    Logging.LogWarning($"SteamUserStats.GetAchievement passed false, status = {status} and isCompleted = {isCompleted}", LogTag.STEAM_API);
                    isCompleted = false;
                }

                if (!isCompleted)
                {
                    // StoreStats runs even when SetAchievement returned false; the pair of results
                    // picks one of three logs: set failed, set but not uploaded, or unlocked.
                    bool result = SteamUserStats.SetAchievement(_achievementsId[achievement]);
                    bool storeStatus = SteamUserStats.StoreStats();
                    if (!result)
                    {
                        Logging.LogError("Achievement <b>" + achievement + "</b> could not be set!", LogTag.STEAM_API);
                    }
                    else if (result && !storeStatus)
                    {
                        Logging.LogError(
                            "Achievement <b>" + achievement + "</b> set and stored locally, but could not be " +
                            "uploaded to Steam!", LogTag.STEAM_API);
                    }
                    else
                    {
                        Logging.Log("Achievement unlocked: " + achievement, LogTag.STEAM_API);
                    }
                }
                else
                {
                    Logging.Log("Steam already has achievement: " + achievement, LogTag.STEAM_API);
                }

            }
        }
        else
        {
            if (!_pending.Contains(achievement))
            {
                _pending.Add(achievement);
            }
        }
    }
}
