/*
 * MonoBehaviour that, on Start, registers every debug console command with the serialized
 * DebugConsole under the name typed to run it. Commands that act on scene objects get the
 * serialized references here: the level select object, the HUD canvas and the debug text. Console
 * must be assigned in the inspector, or the first AddCommand call throws a NullReferenceException.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsoleCommands : MonoBehaviour
{
  [SerializeField]
  private DebugConsole Console = null;
  [SerializeField]
  private GameObject _levelSelectGo = null;
  [SerializeField]
  private Canvas _hudCanvas = null;

  [SerializeField]
  private Text _debugText = null;

	// Use this for initialization
	protected void Start()
  {
    Console.AddCommand("Vanquish", new VanquishCommand());
    Console.AddCommand("AddDeliciousness", new AddScoreConsoleCommand());
    Console.AddCommand("OpenLevel", new ZenriVik.Debug.OpenLevelConsoleCommand());
    // The command keeps this object for its whole lifetime and flips its active state on every
    // run.
    Console.AddCommand("Levels", new ZenriVik.Debug.ToggleLevelSelectCommand(_levelSelectGo));
    Console.AddCommand("SetCoverage", new SetCoverageConsoleCommand());
    Console.AddCommand("ResetSave", new ResetSaveConsoleCommand());
    Console.AddCommand("FilmModeToggle", new FilmModeConsoleCommand(_hudCanvas));
    Console.AddCommand("DebugLabelToggle", new DebugLabelToggleConsoleCommand(_debugText));
    Console.AddCommand("GodModeToggle", new GodModeConsoleCommand());
    Console.AddCommand("ResetSteamStatsAndAchievements", new ResetSteamStatsAndAchievementsCommand());
    Console.AddCommand("InfiniteGripToggle", new InfiniteGripToggleConsoleCommand());
    Console.AddCommand("FlipX", new FlipXConsoleCommand());
    Console.AddCommand("FlipY", new FlipYConsoleCommand());
    Console.AddCommand("CollectAll", new CollectAll());
    // CollectCheese gets its own CollectAll instance, so both names behave the same and accept the
    // same optional count.
    Console.AddCommand("CollectCheese", new CollectAll());
    Console.AddCommand("DeleteSave", new DeleteSave());
    Console.AddCommand("SetLocalizationTestMode", new SetLocalizationTestMode());
    Console.AddCommand("SetLocale", new SetLocale());
    Console.AddCommand("TriggerEpilogueCutscene", new TriggerEpilogueCutscene());
  }

}
