using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;
using static Host.Boot;

namespace Host
{
    /// <summary>
    /// The boot scene's leaderboard screen and the pause menu's sharing screen, with their views wired.
    /// </summary>
    public static class Screens
    {
        /// <summary>
        /// The leaderboard screen's controller; its screen starts inactive, as the UI screens controller leaves its screens.
        /// </summary>
        public static LeaderboardController Leaderboards { get; private set; }

        public static void BuildLeaderboardScreen(GameObject root, LTGame game)
        {
            var screen = UIChild(root, "Leaderboards");
            screen.SetActive(false);
            var view = Add<LeaderboardView>(screen);
            Set(view, "_boardNameLabel", Add<UITextLocalizer>(Label(screen, "Board Name")));
            Set(view, "_gameModeNameLabel", Add<UITextLocalizer>(Label(screen, "Game Mode Name")));
            Set(view, "_loadingCanvas", UIChild(screen, "Loading"));
            var all = Table(screen, "All Scores");
            var friends = Table(screen, "Friends Scores");
            Set(view, "_allTabView", all);
            Set(view, "_friendTabView", friends);
            Set(view, "_SortTopToggle", Add<Toggle>(UIChild(screen, "Top Toggle")));
            Set(view, "_sortUserToggle", Add<Toggle>(UIChild(screen, "User Toggle")));

            var controller = Leaderboards = Add<LeaderboardController>(screen);
            Set(controller, "_levels", game.Levels);
            Set(controller, "_view", view);
            var navigation = Add<LeaderboardUINavigation>(screen);
            Set(navigation, "_allScoresPanel", all.gameObject);
            Set(navigation, "_friendsScoresPanel", friends.gameObject);
            Set(navigation, "_leaderboardSelection", UIChild(screen, "Leaderboard Selection"));
            Set(navigation, "_controller", controller);
            Set(navigation, "_previousButton", ImageButton(screen, "Previous Button"));
            Set(navigation, "_nextButton", ImageButton(screen, "Next Button"));
        }

        /// <summary>
        /// A table of ten rows (a page), each with its rank, name and score labels on a background.
        /// </summary>
        private static LeaderboardTableView Table(GameObject parent, string name)
        {
            var tableObject = UIChild(parent, name);
            var table = Add<LeaderboardTableView>(tableObject);
            table.RectTransform = tableObject.GetComponent<RectTransform>();
            table.EntryDefaultColor = Color.white;
            table.EntryHighlightColor = Color.yellow;
            var rows = new List<LeaderboardViewEntry>();
            for (int i = 0; i < 10; i++)
            {
                var rowObject = UIChild(tableObject, "Entry " + i);
                var row = Add<LeaderboardViewEntry>(rowObject);
                Set(row, "_bgImage", Add<Image>(rowObject));
                foreach (var field in new[] { "_rankText", "_nameText", "_scoreText" })
                {
                    Set(row, field, Label(rowObject, field.Substring(1)).GetComponent<UITextUnlocalized>());
                }
                rows.Add(row);
            }
            Set(table, "_playerEntries", rows);
            return table;
        }

        private static GameObject Label(GameObject parent, string name)
        {
            var label = UIChild(parent, name);
            Add<Text>(label);
            Add<UITextUnlocalized>(label);
            return label;
        }

        private static Button ImageButton(GameObject parent, string name)
        {
            var buttonObject = UIChild(parent, name);
            var button = Add<Button>(buttonObject);
            button.image = Add<Image>(buttonObject);
            return button;
        }
    }
}
