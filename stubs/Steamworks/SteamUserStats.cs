// Stand-in for Steamworks.NET's SteamUserStats: the local user's achievements and the leaderboards, kept in memory; uploads are ranked for real.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        class Board
        {
            internal string name;
            internal ELeaderboardSortMethod sort;
            internal ELeaderboardDisplayType display = ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric;
            internal readonly List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();
        }

        static readonly Dictionary<string, bool> s_achieved = new Dictionary<string, bool>();
        static readonly List<string> s_unstored = new List<string>();
        static readonly List<Board> s_boards = new List<Board>();

        /// <summary>Asks for the local user's stats; UserStatsReceived_t follows.</summary>
        public static bool RequestCurrentStats()
        {
            InteropHelp.TestIfAvailableClient();
            Dispatch.Post(new UserStatsReceived_t { m_eResult = EResult.k_EResultOK, m_steamIDUser = SteamUser.s_localUser });
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            InteropHelp.TestIfAvailableClient();
            s_achieved.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            InteropHelp.TestIfAvailableClient();
            bool had;
            s_achieved.TryGetValue(pchName, out had);
            if (!had) { s_achieved[pchName] = true; s_unstored.Add(pchName); }
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            InteropHelp.TestIfAvailableClient();
            s_achieved.Remove(pchName);
            return true;
        }

        /// <summary>Stores what was set; a UserAchievementStored_t follows for each newly unlocked achievement.</summary>
        public static bool StoreStats()
        {
            InteropHelp.TestIfAvailableClient();
            foreach (var name in s_unstored) Dispatch.Post(new UserAchievementStored_t { m_rgchAchievementName = name });
            s_unstored.Clear();
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            InteropHelp.TestIfAvailableClient();
            if (bAchievementsToo) { s_achieved.Clear(); s_unstored.Clear(); }
            return true;
        }

        /// <summary>Finds a leaderboard by name; LeaderboardFindResult_t follows. The boards the game names are set up on
        /// Steam's partner site (Internal.PartnerSite holds their sort orders): a name is found, as an empty board sorted
        /// as declared there, the first time it is asked for.</summary>
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            InteropHelp.TestIfAvailableClient();
            int index = s_boards.FindIndex(b => b.name == pchLeaderboardName);
            if (index < 0) { s_boards.Add(new Board { name = pchLeaderboardName, sort = Internal.PartnerSite.SortMethod(pchLeaderboardName) }); index = s_boards.Count - 1; }
            return Dispatch.Call(new LeaderboardFindResult_t { m_hSteamLeaderboard = Handle(index), m_bLeaderboardFound = 1 });
        }

        public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard) { var b = Find(hSteamLeaderboard); return b == null ? "" : b.name; }
        public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard) { var b = Find(hSteamLeaderboard); return b == null ? 0 : b.entries.Count; }
        public static ELeaderboardSortMethod GetLeaderboardSortMethod(SteamLeaderboard_t hSteamLeaderboard) { var b = Find(hSteamLeaderboard); return b == null ? ELeaderboardSortMethod.k_ELeaderboardSortMethodNone : b.sort; }
        public static ELeaderboardDisplayType GetLeaderboardDisplayType(SteamLeaderboard_t hSteamLeaderboard) { var b = Find(hSteamLeaderboard); return b == null ? ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNone : b.display; }

        /// <summary>Puts the local user's score on the board (KeepBest keeps a better old one) and ranks the board;
        /// LeaderboardScoreUploaded_t follows with the old and new global rank.</summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            InteropHelp.TestIfAvailableClient();
            var board = Find(hSteamLeaderboard);
            if (board == null)
                return Dispatch.Call(new LeaderboardScoreUploaded_t { m_bSuccess = 0, m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore });
            var user = SteamUser.s_localUser;
            int old = board.entries.FindIndex(e => e.m_steamIDUser == user);
            int previousRank = old < 0 ? 0 : board.entries[old].m_nGlobalRank;
            bool changed = true;
            if (old >= 0 && eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest
                && !Better(board, nScore, board.entries[old].m_nScore))
                changed = false;
            if (changed)
            {
                if (old >= 0) board.entries.RemoveAt(old);
                board.entries.Add(new LeaderboardEntry_t { m_steamIDUser = user, m_nScore = nScore, m_cDetails = cScoreDetailsCount });
                board.entries.Sort((a, b) => Better(board, a.m_nScore, b.m_nScore) ? -1 : Better(board, b.m_nScore, a.m_nScore) ? 1 : 0);
                for (int i = 0; i < board.entries.Count; i++)
                {
                    var e = board.entries[i];
                    e.m_nGlobalRank = i + 1;
                    board.entries[i] = e;
                }
            }
            int newRank = board.entries.Find(e => e.m_steamIDUser == user).m_nGlobalRank;
            return Dispatch.Call(new LeaderboardScoreUploaded_t
            {
                m_bSuccess = 1, m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore,
                m_bScoreChanged = (byte)(changed ? 1 : 0), m_nGlobalRankNew = newRank, m_nGlobalRankPrevious = previousRank
            });
        }

        static readonly List<LeaderboardEntry_t[]> s_downloads = new List<LeaderboardEntry_t[]>();

        /// <summary>Reads entries of a board: ranks start..end (Global), offsets around the user (GlobalAroundUser), or the
        /// user and friends (Friends: the local user has none); LeaderboardScoresDownloaded_t follows. An unknown board
        /// answers with no entries and no entries handle.</summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            InteropHelp.TestIfAvailableClient();
            var board = Find(hSteamLeaderboard);
            var picked = new List<LeaderboardEntry_t>();
            if (board != null)
            {
                var user = SteamUser.s_localUser;
                int mine = board.entries.FindIndex(e => e.m_steamIDUser == user);
                for (int i = 0; i < board.entries.Count; i++)
                {
                    bool take = eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal ? i + 1 >= nRangeStart && i + 1 <= nRangeEnd
                        : eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser ? mine >= 0 && i - mine >= nRangeStart && i - mine <= nRangeEnd
                        : board.entries[i].m_steamIDUser == user;
                    if (take) picked.Add(board.entries[i]);
                }
            }
            if (board != null) s_downloads.Add(picked.ToArray());
            return Dispatch.Call(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = hSteamLeaderboard, m_cEntryCount = picked.Count,
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(board == null ? 0UL : (ulong)s_downloads.Count)
            });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            InteropHelp.TestIfAvailableClient();
            ulong d = hSteamLeaderboardEntries.m_SteamLeaderboardEntries;
            var entries = d >= 1 && d <= (ulong)s_downloads.Count ? s_downloads[(int)d - 1] : new LeaderboardEntry_t[0];
            pLeaderboardEntry = index >= 0 && index < entries.Length ? entries[index] : default(LeaderboardEntry_t);
            return index >= 0 && index < entries.Length;
        }

        static bool Better(Board board, int a, int b)
        {
            return board.sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? a < b : a > b;
        }

        static SteamLeaderboard_t Handle(int index) { return new SteamLeaderboard_t((ulong)index + 1); }

        static Board Find(SteamLeaderboard_t handle)
        {
            ulong i = handle.m_SteamLeaderboard;
            return i >= 1 && i <= (ulong)s_boards.Count ? s_boards[(int)i - 1] : null;
        }
    }
}
