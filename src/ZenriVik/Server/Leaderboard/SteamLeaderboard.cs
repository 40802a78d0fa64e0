/*
 * Wraps Steam leaderboard calls in request objects and runs them one at a time from a queue that
 * UpdateService drains. Public methods that take a board name first queue a
 * FindLeaderboardRequest. When the board is found, its callback queues the follow-up download or
 * upload at the back of the queue. Each request's Deploy starts an asynchronous Steam call bound
 * to a CallResult. The handler calls the caller's callback and then raises Completed, which frees
 * the slot for the next request. SteamLeaderboard carries the handle and metadata between the two
 * steps, and MobileLeaderboardService submits scores through Play Game Services instead.
 */
using System;
using System.Collections.Generic;
using ZenriVik.Server;
using ZenriVik.Leaderboards;
using Steamworks;
using Newtonsoft.Json;
using System.IO;

namespace ZenriVik.Server.Leaderboard
{
    public class SteamLeaderboard : ILeaderboard
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int EntryCount { get; set; }
        /// <summary>
        /// Download and upload requests pass this handle to Steam; FindLeaderboardRequest fills it
        /// from the find result.
        /// </summary>
        public SteamLeaderboard_t Handle;
        public ELeaderboardDisplayType DisplayType;
        public ELeaderboardSortMethod SortMethod;
    }

    public class LeaderboardService : IUpdatableService, global::Server.IRemoteService
    {
        /// <summary>
        /// Deploy starts the Steam call, and Completed must be raised when it ends. UpdateService
        /// starts nothing new while m_activeRequest is set, so a request that never completes holds
        /// up every later one.
        /// </summary>
        public interface ISteamApiRequest
        {
            event Action Completed;
            void Deploy();
        }

        /// <summary>
        /// The request currently in flight, or null when the next queued one may start.
        /// </summary>
        private ISteamApiRequest m_activeRequest;

        private Queue<ISteamApiRequest> m_requestQueue = new Queue<ISteamApiRequest>();

        public void UpdateService()
        {
            if (!SteamworksDotNet.Initialized)
            {
                return;
            }

            // Starts at most one request per call and only while none is active. When the
            // Completed handler clears the slot, the following UpdateService call deploys the next
            // request. While Steam is not initialized, queued requests simply wait.
            if (SteamworksDotNet.Initialized && m_activeRequest == null && m_requestQueue.Count > 0)
            {
                m_activeRequest = m_requestQueue.Dequeue();

                // The handler is attached before Deploy, so the slot is cleared whenever Completed
                // fires after the call starts.
                m_activeRequest.Completed += () =>
                {
                    m_activeRequest = null;
                };

                m_activeRequest.Deploy();
            }
        }

        private void QueueRequest(ISteamApiRequest request)
        {
            m_requestQueue.Enqueue(request);
        }

        #region Find Leaderboard

        class FindLeaderboardRequest : ISteamApiRequest
        {
            public event Action Completed;

            /// <summary>
            /// Created in the constructor and bound to the Steam call handle in Deploy;
            /// OnLeaderboardFindResult runs when that call finishes.
            /// </summary>
            private CallResult<LeaderboardFindResult_t> m_leaderboardFindResult;
            private string m_leaderBoardName;
            private Action<string,SteamLeaderboard> m_onResponse;

            public FindLeaderboardRequest(string leaderBoardName, Action<string, SteamLeaderboard> onResponse)
            {
                m_leaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);

                m_leaderBoardName = leaderBoardName;
                m_onResponse = onResponse;
            }

            public bool IsRunning { get; private set; }

            public void Deploy()
            {
                var handle = SteamUserStats.FindLeaderboard(m_leaderBoardName);

                m_leaderboardFindResult.Set(handle);

                IsRunning = true;
            }

            void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
            {
                // When the board is not found, m_onResponse is never called, so callers waiting on
                // it get no answer; Completed is still raised so the queue moves on.
                if (pCallback.m_bLeaderboardFound != 0)
                {
                    SteamLeaderboard_t hSteamLeaderboard = pCallback.m_hSteamLeaderboard;

                    if (m_onResponse != null)
                    {
                        // Reads the board's name, entry count, sort method and display type from
                        // Steam; Id is left at its default of 0.
                        var boardName = SteamUserStats.GetLeaderboardName(hSteamLeaderboard);
                        var entryCount = SteamUserStats.GetLeaderboardEntryCount(hSteamLeaderboard);
                        var sortMethod = SteamUserStats.GetLeaderboardSortMethod(hSteamLeaderboard);
                        var displayType = SteamUserStats.GetLeaderboardDisplayType(hSteamLeaderboard);

                        var result = new SteamLeaderboard
                        {
                            Handle = hSteamLeaderboard,
                            Name = boardName,
                            DisplayType = displayType,
                            EntryCount = entryCount,
                            SortMethod = sortMethod
                        };

                        // Passes the name that was searched for, alongside a board whose Name is
                        // the one Steam reports.
                        m_onResponse(m_leaderBoardName, result);
                    }
                }

                if (Completed != null)
                {
                    Completed();
                }
            }
        }

        /// <summary>
        /// Downloads a span of a board's entries. A board Steam doesn't know answers with no entries
        /// handle: that is logged, and the callback gets an empty list.
        /// </summary>
        class DownloadEntriesRequest : ISteamApiRequest
        {
            public event Action Completed;

            private CallResult<LeaderboardScoresDownloaded_t> m_downloaded;
            private SteamLeaderboard m_board;
            private ELeaderboardDataRequest m_request;
            private int m_start;
            private int m_end;
            private Action<List<LeaderboardEntry_t>> m_onResponse;

            public DownloadEntriesRequest(SteamLeaderboard board, ELeaderboardDataRequest request, int start, int end, Action<List<LeaderboardEntry_t>> onResponse)
            {
                m_downloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnDownloaded);
                m_board = board;
                m_request = request;
                m_start = start;
                m_end = end;
                m_onResponse = onResponse;
            }

            public void Deploy()
            {
                m_downloaded.Set(SteamUserStats.DownloadLeaderboardEntries(m_board.Handle, m_request, m_start, m_end));
            }

            void OnDownloaded(LeaderboardScoresDownloaded_t result, bool bIOFailure)
            {
                var entries = new List<LeaderboardEntry_t>();
                // An IO failure takes this branch too and also yields an empty list.
                if (bIOFailure || result.m_hSteamLeaderboardEntries.m_SteamLeaderboardEntries == 0)
                {
                    UnityEngine.Debug.LogWarning("LeaderboardService: leaderboard \"" + m_board.Name + "\" was not found; no entries.");
                }
                else
                {
                    // Reads each downloaded entry by index with no details buffer. An entry that
                    // cannot be read is skipped, so the list can be shorter than m_cEntryCount.
                    for (int i = 0; i < result.m_cEntryCount; i++)
                    {
                        LeaderboardEntry_t entry;
                        if (SteamUserStats.GetDownloadedLeaderboardEntry(result.m_hSteamLeaderboardEntries, i, out entry, null, 0))
                        {
                            entries.Add(entry);
                        }
                    }
                }

                if (m_onResponse != null)
                {
                    m_onResponse(entries);
                }

                if (Completed != null)
                {
                    Completed();
                }
            }
        }

        [Obsolete("We will be supporting multiple boards for level/challenges so this universal board is now redundant.")]
        public void Current(string level, Action<SteamLeaderboard> onResponse)
        {
            UserService.Get(
                "/leaderboard/current", (response, code) =>
                {
                    // Parses the JSON reply from the user service; a null result throws inside the
                    // response callback instead of reaching onResponse.
                    var board = JsonConvert.DeserializeObject<SteamLeaderboard>(response);

                    if (board == null)
                    {
                        throw new InvalidOperationException("Failed to deserialise leaderboard.");
                    }

                    if (onResponse != null)
                    {
                        onResponse(board);
                    }
                }, false);
        }

        /// <summary>
        /// The callback gets the board only when Steam finds it; an unknown name produces no call.
        /// </summary>
        public void GetGlobalScoreBoardInfo(string boardName, Action<SteamLeaderboard> onReponse)
        {
            var request = new FindLeaderboardRequest(
                boardName, (name, board) =>
                {
                    if (onReponse != null)
                    {
                        onReponse(board);
                    }
                });

            QueueRequest(request);
        }
        #endregion

        #region Friends

        public void GetAllFriendsScoreBoardEntries(SteamLeaderboard board, Action<List<LeaderboardEntry_t>> onRetreivedAction)
        {
            // For the friends request type Steam takes the rows from the user's friends rather
            // than from a rank range, so start and end are both 0.
            QueueRequest(new DownloadEntriesRequest(board, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 0, 0, onRetreivedAction));
        }

        public void GetAllFriendsScoreBoardEntries(string boardName, Action<List<LeaderboardEntry_t>> onRetreivedAction)
        {
            var request = new FindLeaderboardRequest(
                boardName, (name, board) =>
                {
                    GetAllFriendsScoreBoardEntries(board, onRetreivedAction);
                });

            QueueRequest(request);
        }
        #endregion

        #region Global

        public void GetGlobalScoreBoardEntries(SteamLeaderboard board, Range<int> range, bool userCentric, Action<List<LeaderboardEntry_t>> onRetreivedAction)
        {
            // With userCentric set, range.Min and range.Max are offsets from the user's own rank
            // rather than absolute ranks.
            var request = userCentric ? ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser : ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
            QueueRequest(new DownloadEntriesRequest(board, request, range.Min, range.Max, onRetreivedAction));
        }

        public void GetGlobalUserStanding(string boardName, int adjacentEntries, Action<List<LeaderboardEntry_t>> onRetreivedAction)
        {
            var request = new FindLeaderboardRequest(
                boardName, (name, board) =>
                {
                    // An adjacentEntries of 3 gives the range -3 to 3 around the user, so up to
                    // seven entries: three above, the user, and three below.
                    GetGlobalScoreBoardEntries(board, new Range<int>(-adjacentEntries, adjacentEntries), true, onRetreivedAction);
                });

            QueueRequest(request);
        }

        public void GetGlobalScoreBoardEntries(string boardName, Range<int> range, bool userCentric, Action<List<LeaderboardEntry_t>> onRetreivedAction)
        {
            var request = new FindLeaderboardRequest(
                boardName, (name, board) =>
                {
                    GetGlobalScoreBoardEntries(board, range, userCentric, onRetreivedAction);
                });

            QueueRequest(request);
        }
        #endregion

        #region Upload

        class UploadLeaderboardScoreRequest : ISteamApiRequest
        {
            public event Action Completed;

            private int m_score;
            private int[] m_scoreDetails;
            private SteamLeaderboard_t m_SteamLeaderboard;
            private ELeaderboardUploadScoreMethod m_uploadMethod;
            private CallResult<LeaderboardScoreUploaded_t> LeaderboardScoreUploaded;
            private Action<LeaderboardScoreUploaded_t> m_response;

            public UploadLeaderboardScoreRequest(SteamLeaderboard_t handle, ELeaderboardUploadScoreMethod uploadMethod, int score, int[] scoreDetails, Action<LeaderboardScoreUploaded_t> onResponse)
            {
                m_SteamLeaderboard = handle;
                m_uploadMethod = uploadMethod;
                m_score = score;
                m_scoreDetails = scoreDetails;
                LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);

                m_response = onResponse;
            }


            public void Deploy()
            {
                // The detail array's length is passed as the detail count.
                var handle = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, m_uploadMethod, m_score, m_scoreDetails, m_scoreDetails.Length);
                LeaderboardScoreUploaded.Set(handle);
            }

            void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
            {
                // Steam's result struct goes to the callback unchanged, and bIOFailure is not
                // passed along. Completed follows so the next request can start.
                if (m_response != null)
                {
                    m_response.Invoke(pCallback);
                }

                if (Completed!= null)
                {
                    Completed();
                }
            }
        }

        public void UploadGlobalScore(SteamLeaderboard board, int score, bool onlyIfBetter, Action<LeaderboardScoreUploaded_t> onResult, Action onFailed = null)
        {
            // When Steam is not initialized, onFailed is invoked through SafeInvoke and nothing is
            // queued.
            if (!SteamworksDotNet.Initialized)
            {
                onFailed.SafeInvoke();
                return;
            }

            // onlyIfBetter true selects KeepBest, so Steam keeps the better of the stored and new
            // score by the board's sort method; false forces the new score in.
            var method = onlyIfBetter == false ? ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate : ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;

            // A single detail value of 0 is uploaded with every score.
            var details = new int[1];
            var request = new UploadLeaderboardScoreRequest(board.Handle, method, score, details, (uploaded) =>
            {
                if (onResult != null)
                {
                    onResult(uploaded);
                }
            });

            QueueRequest(request);
        }

        public void UploadGlobalScore(string boardName, int score, bool onlyIfBetter, Action<LeaderboardScoreUploaded_t> onResult, Action onFailed = null)
        {
            if (!SteamworksDotNet.Initialized)
            {
                onFailed.SafeInvoke();
                return;
            }

            var request = new FindLeaderboardRequest(
                boardName, (name, board) =>
                {
                    // The upload is queued only once the board is found, and that overload checks
                    // initialization again at that point.
                    UploadGlobalScore(board, score, onlyIfBetter, onResult);
                });

            QueueRequest(request);
        }
        #endregion
    }
    public class MobileLeaderboardService : global::Server.IRemoteService
    {
        public void UploadGlobalScore(string boardName, int score)
        {
            // Sends the score straight to Play Game Services, with no queue and no callback.
            Prime31.PlayGameServices.submitScore(boardName, score, string.Empty);
        }
    }
}
