/*
 * Holds leaderboard entries keyed by rank in a sorted dictionary, so enumeration always runs in
 * ascending rank order and each rank holds at most one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenriVik.Leaderboards
{
    public class LeaderboardEntry
    {
        public bool IsUser;
        public int Rank;
        public string PlayerName;
        public int Score;
        public int[] Details;
    }

    

    public class LeaderboardEntries : System.Collections.Generic.IEnumerable<LeaderboardEntry>
    {
        public string Name;
        public int EntryCount;
        public ZenriVik.Server.Leaderboard.SteamLeaderboard BoardInfo;

        readonly SortedDictionary<int, LeaderboardEntry> m_entries
                    = new SortedDictionary<int, LeaderboardEntry>();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public int Count
        {
            get
            {
                return m_entries.Count;
            }
        }

        /// <summary>
        /// Both bounds are inclusive, and ranks with no entry are skipped, so the result can be
        /// shorter than the span. The result is lazy: it reads the dictionary only when it is
        /// enumerated.
        /// </summary>
        public IEnumerable<LeaderboardEntry> GetRange(int min, int max)
        {
            for (int i = min; i <= max; ++i)
            {
                if (this.m_entries.ContainsKey(i))
                {
                    yield return m_entries[i];
                }
            }
        }

        public void Clear()
        {
            this.m_entries.Clear();
        }

        /// <summary>
        /// An entry with a rank already present replaces the old one.
        /// </summary>
        public void Add(LeaderboardEntry entry)
        {
            m_entries[entry.Rank] = entry;
        }

        public void Add(IEnumerable<LeaderboardEntry> entries)
        {
            foreach (LeaderboardEntry entry in entries)
            {
                this.Add(entry);
            }
        }

        public IEnumerator<LeaderboardEntry> GetEnumerator()
        {
            return (from entry in m_entries select entry.Value).GetEnumerator();
        }

        /// <summary>
        /// This filters in ascending rank order and is evaluated lazily, like GetRange.
        /// </summary>
        public IEnumerable<LeaderboardEntry> Where(System.Predicate<LeaderboardEntry> criterion)
        {
            foreach (var entry in m_entries)
            {
                if (criterion(entry.Value))
                {
                    yield return entry.Value;
                }
            }
        }
    }
}
