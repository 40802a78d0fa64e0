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
        /// The leaderboard screen's controller; its screen starts inactive, as the UI screens controller leaves its screens,
        /// and the main menu's overlay shows it for its leaderboard option (the fridge's leaderboard magnet).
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
            Set(game.MainSettingsMenu, "_leaderboards", controller);
        }

        private static SnapshotCache _snapshotCache;
        private static SharingProgressScreenNavigationView _uploadingScreen;

        /// <summary>
        /// The sharing service's upload progress screen (inactive until a share starts) and the snapshot cache of GIF
        /// frames, which the snapshot controller records into.
        /// </summary>
        public static void BuildSharing(GameObject root, LTGame game, SnapshotService snapshots, SharingService sharing)
        {
            var screen = _uploadingScreen = Add<SharingProgressScreenNavigationView>(UIChild(root, "Uploading Screen"));
            screen.gameObject.SetActive(false);
            Set(screen, "_progressText", Add<UITextLocalizer>(Label(screen.gameObject, "Progress")));
            Set(screen, "_loadingBar", Add<Slider>(UIChild(screen.gameObject, "Loading Bar")));
            Set(screen, "_percentText", Add<UITextCustomLocalized>(Label(screen.gameObject, "Percent")));
            Set(screen, "_buttonText", Add<UITextLocalizer>(Label(screen.gameObject, "Button")));
            Set(screen, "_successText", Add<UITextLocalizerParameterized>(Label(screen.gameObject, "Success")));
            Set(screen, "_workingIcon", Add<Image>(UIChild(screen.gameObject, "Working Icon")));
            Set(sharing, "_uploadingScreenNavigation", screen);

            _snapshotCache = Add<SnapshotCache>(snapshots.gameObject);
            Set(_snapshotCache, "_snapshotService", snapshots);
            Set(game.SnapshotController, "_snapshotCache", _snapshotCache);
        }

        /// <summary>
        /// The pause menu's sharing screen: the snapshot/GIF choice (the GIF, as there is no snapshot), the GIF recording
        /// toggle, the previews, and the Twitter, Facebook and save-to-disk buttons, on a panel that the menu (on the
        /// submenu, so that it runs while the panel is hidden for an upload) shows and hides. Returns its default selectable.
        /// </summary>
        public static Selectable BuildSpreadingMenu(GameObject submenu, PauseMenuController pauseMenu)
        {
            var panel = UIChild(submenu, "Sharing Panel");
            var menu = Add<SpreadingMenu>(submenu);
            Set(menu, "_screenshotToggle", Add<Toggle>(UIChild(panel, "Screenshot Toggle")));
            var gif = Add<Toggle>(UIChild(panel, "Gif Toggle"));
            gif.isOn = true;
            Set(menu, "_gifToggle", gif);
            Set(menu, "_polaroidToggle", Add<Toggle>(UIChild(panel, "Polaroid Toggle")));
            Set(menu, "_fullscreenToggle", Add<Toggle>(UIChild(panel, "Fullscreen Toggle")));
            var recording = Add<Toggle>(UIChild(panel, "Gif Recording Toggle"));
            recording.onValueChanged.AddListener(on => menu.ToggleGifRecording());
            Set(menu, "_gifRecordingToggle", recording);
            var twitter = ImageButton(panel, "Twitter Button");
            twitter.onClick.AddListener(menu.TwitterButtonPressed);
            Set(menu, "_twitterButton", twitter);
            var facebook = ImageButton(panel, "Facebook Button");
            facebook.onClick.AddListener(menu.FacebookButtonPressed);
            Set(menu, "_facebookButton", facebook);
            var save = ImageButton(panel, "Save To Disk Button");
            save.onClick.AddListener(menu.SaveToDiskClicked);
            Set(menu, "_saveToDiskButton", save);
            Set(menu, "_snapshotImage", Add<RawImage>(UIChild(panel, "Snapshot Image")));
            Set(menu, "_gifImage", Add<RawImage>(UIChild(panel, "Gif Image")));
            Set(menu, "_snapshotCache", _snapshotCache);
            Set(menu, "_uploadingScreenNavigation", _uploadingScreen);
            Set(menu, "_noScreenshotMessage", Add<Text>(UIChild(panel, "No Screenshot Message")));
            Set(menu, "_sharingViewPanel", panel);
            var back = ImageButton(submenu, "Back");
            back.onClick.AddListener(menu.BackButtonPressed);
            Set(menu, "_sharingViewBackButton", back.gameObject);
            Set(menu, "_pauseMenuController", pauseMenu);
            // Up and down go through the buttons and then the recording toggle, in a column (explicit neighbours).
            var column = new Selectable[] { Explicit(twitter), Explicit(facebook), Explicit(save), Explicit(recording) };
            for (int i = 0; i + 1 < column.Length; i++)
            {
                SettingsScreenNavigation.LinkUpDown(column[i], column[i + 1]);
            }
            return twitter;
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
