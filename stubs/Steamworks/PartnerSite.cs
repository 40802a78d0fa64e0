// Stand-in for the app's leaderboards as set up on Steam's partner site: the host declares each board's sort order there.
using System.Collections.Generic;

namespace Steamworks.Internal
{
    public static class PartnerSite
    {
        static readonly Dictionary<string, ELeaderboardSortMethod> s_sortMethods = new Dictionary<string, ELeaderboardSortMethod>();

        /// <summary>Sets up a board by its name with the order its scores rank in (best first).</summary>
        public static void DeclareLeaderboard(string name, ELeaderboardSortMethod sortMethod) { s_sortMethods[name] = sortMethod; }

        /// <summary>A declared board's order; a board not declared ranks high to low.</summary>
        internal static ELeaderboardSortMethod SortMethod(string name)
        {
            ELeaderboardSortMethod sort;
            return s_sortMethods.TryGetValue(name, out sort) ? sort : ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending;
        }
    }
}
