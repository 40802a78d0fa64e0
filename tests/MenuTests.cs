/*
 * xUnit tests that build the main menu, the pause menu, the bread-select label and the end-screen
 * grading panel by hand, then step the engine loop and check what the player would see. The
 * constructor points PERSISTENT_DATA_PATH at a new temporary folder and resets the engine loop and
 * the game statics. Dispose resets them again and removes the localization service, so no test
 * inherits objects or contexts from another. A scene would normally fill the private fields; here
 * Set writes them and Get reads them by reflection, and both search the whole base-type chain
 * through Field. BuildGrading assembles the grading panel that both end-screen tests use.
 */
using System;
using System.IO;
using System.Reflection;
using Engine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Internal;
using UnityEngine.UI;
using Xunit;
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using ZenriVik.UI;

public class MenuTests : IDisposable
{
	public MenuTests()
	{
		// Each test instance gets its own folder name, so files written during a test never mix
		// with another run; the N format gives 32 hex digits with no hyphens.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "menu-tests-" + Guid.NewGuid().ToString("N")));
		EngineLoop.Reset();
		ClearGameStatics();
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		ClearGameStatics();
		// Only some tests register a LocalizationService, so it is removed here and not in
		// ClearGameStatics; this keeps one test's locale from reaching the next.
		GameServices.UnRegister<LocalizationService>(null);
	}

	// LTGame.Awake registers itself and its contexts in statics; a test that builds an LTGame
	// starts and ends without them.
	private static void ClearGameStatics()
	{
		Singleton.Clear<LTGame>();
		// Each context type is looked up and removed separately, and RemoveContext tolerates a
		// test that never built an LTGame.
		RemoveContext<ZenriVik.Contexts.InGameContext>();
		RemoveContext<ZenriVik.Contexts.MainMenuContext>();
		RemoveContext<ZenriVik.Contexts.LevelSelectScreenContext>();
	}

	/// <summary>
	/// Removes the registered context of type T only if Game.Context returns one, so calling it
	/// when nothing was registered does nothing.
	/// </summary>
	private static void RemoveContext<T>() where T : Context
	{
		T context = Game.Context.Get<T>();
		if (context != null)
		{
			Game.Context.Remove(context);
		}
	}

	[Fact]
	public void AViewModeSelectSignalMovesTheMainMenuFromTheFridgeToModeSelectWhenTheCameraArrives()
	{
		var rig = new GameObject("Main Menu Camera");
		// The rig stays inactive while its fields are wired, so Unity runs the controller's Awake
		// only on activation, after the cameras below are assigned.
		rig.SetActive(false);
		var camera = rig.AddComponent<MainMenuCameraController>();
		var community = new GameObject("Community Camera").AddComponent<FixedCamera>();
		community.transform.position = new Vector3(0f, 1f, 0f);
		var modeSelect = new GameObject("Mode Select Camera").AddComponent<FixedCamera>();
		modeSelect.transform.position = new Vector3(4f, 1f, 2f);
		var toModeSelect = new GameObject("Community To Mode Select").AddComponent<TransitionCamera>();
		// The transition's target is the mode-select camera and its blend lasts one second; the
		// checks after 30 frames and then 40 more depend on that second ending between them.
		Set(toModeSelect, "_targetCamera", modeSelect);
		toModeSelect.Blend.Duration = 1f;
		Set(camera, "_communityCamera", community);
		Set(camera, "_modeSelectCamera", modeSelect);
		camera._communityToModeSelectCamera = toModeSelect;
		// Starting in the community view means the first ViewCommunity signal finds the camera
		// already there and starts no transition.
		camera._initialView = MainMenuCameraController.Views.Community;

		var logic = new GameObject("MainMenuLogic");
		// Also kept inactive, so every navigation state and option below is set before any of
		// these components wakes.
		logic.SetActive(false);
		var data = logic.AddComponent<MainMenuData>();
		data.Camera = camera;
		var navigation = logic.AddComponent<MainMenuNavigation>();
		navigation.Data = data;
		// The fridge's start magnet, which the fridge selects in the event system on entry.
		var start = new GameObject("Start").AddComponent<MainMenuOption>();
		Set(start, "_selectionRenderer", start.gameObject.AddComponent<MeshRenderer>());
		data.MainMenuOptions = logic.AddComponent<MainMenuOptionUI>();
		data.MainMenuOptions.StartOption = start;
		data.MainMenuOptions.EnsureInitialized();
		// The fridge selects its start option in the event system on entry, so an EventSystem must
		// exist before the state is entered.
		new GameObject("EventSystem").AddComponent<EventSystem>();
		var fridge = logic.AddComponent<CommunityScreenActivity>();
		var modeSelectScreen = logic.AddComponent<MainMenuUIState>();
		navigation.CommunityState = fridge;
		navigation.ModeSelectState = modeSelectScreen;
		// Navigation gets a plain MainMenuUIState for each remaining slot; the test checks only
		// the Community and ModeSelect states.
		navigation.CompanyLogoState = logic.AddComponent<MainMenuUIState>();
		navigation.LogoState = logic.AddComponent<MainMenuUIState>();
		navigation.LevelSelectState = logic.AddComponent<MainMenuUIState>();
		navigation.CreditsState = logic.AddComponent<MainMenuUIState>();
		navigation.BreadSelectState = logic.AddComponent<MainMenuUIState>();
		navigation.LevelInspectState = logic.AddComponent<MainMenuUIState>();
		rig.SetActive(true);
		logic.SetActive(true);
		// One frame runs the startup of the newly active components before navigation is driven.
		EngineLoop.Step();
		navigation.Goto(MainMenuStates.Community);
		// The test does not add the blender; it expects the camera controller to have put it on
		// the rig during startup.
		var blender = rig.GetComponent<SimpleCameraBlender>();

		LTGame.Broadcast(new ViewCommunity());
		EngineLoop.Step();
		// Asking for the view already shown leaves the camera still, with the community camera as
		// the blender's destination.
		Assert.False(camera.IsTransitioning);
		Assert.Same(community, blender.DestinationCamera);

		LTGame.Broadcast(new ViewModeSelect());
		EngineLoop.Step(30);
		// Partway through the one-second blend, navigation still reports Community and the
		// mode-select screen is off: the state change waits for the camera to arrive.
		Assert.True(camera.IsTransitioning);
		Assert.Equal(MainMenuStates.Community, navigation.StateMachine.CurrentState);
		Assert.False(modeSelectScreen.IsActive);

		EngineLoop.Step(40);
		// Forty frames later the blend has ended on the mode-select camera, and only now has
		// navigation switched, turning mode select on and the fridge off.
		Assert.False(camera.IsTransitioning);
		Assert.Same(modeSelect, blender.DestinationCamera);
		Assert.Equal(MainMenuStates.ModeSelect, navigation.StateMachine.CurrentState);
		Assert.True(modeSelectScreen.IsActive);
		Assert.False(fridge.IsActive);
	}

	/// <summary>
	/// Each row gives the venue, the option selected when the menu opens there, and the buttons
	/// hidden there: Kitchen hides none and selects Goals, and Tutorial hides Goals and selects
	/// Restart.
	/// </summary>
	[Theory]
	[InlineData(LTVenue.Kitchen, PauseMenuOptions.Goals, new PauseMenuOptions[0])]
	[InlineData(LTVenue.Tutorial, PauseMenuOptions.Restart, new[] { PauseMenuOptions.Goals })]
	[InlineData(LTVenue.Epilogue, PauseMenuOptions.Quit, new[] { PauseMenuOptions.Goals, PauseMenuOptions.Restart, PauseMenuOptions.Settings, PauseMenuOptions.Sharing, PauseMenuOptions.Quit })]
	public void ThePauseMenuShowsTheOptionsOfTheVenueItIsOpenedIn(LTVenue venue, PauseMenuOptions selected, PauseMenuOptions[] hidden)
	{
		var game = new GameObject("LTGame").AddComponent<LTGame>();
		game.Player = new GameObject("Player").AddComponent<Player>();
		var level = new GameObject("Level").AddComponent<Level>();
		level.Venue = venue;
		new GameObject("EventSystem").AddComponent<EventSystem>();

		var frame = new GameObject("Pause Frame");
		frame.AddComponent<RectTransform>();
		var menuObject = Child(frame, "PauseMenuController");
		menuObject.SetActive(false);
		var menu = menuObject.AddComponent<PauseMenuController>();
		var panel = Child(menuObject, "Buttons Panel");
		// Both dictionaries are keyed by option, so the assertions can find the button and the
		// submenu tweener for each enum value.
		var buttons = new System.Collections.Generic.Dictionary<PauseMenuOptions, PauseMenuButton>();
		var submenus = new System.Collections.Generic.Dictionary<PauseMenuOptions, SlideUITweener>();
		foreach (PauseMenuOptions option in Enum.GetValues(typeof(PauseMenuOptions)))
		{
			var button = Child(panel, option.ToString()).AddComponent<PauseMenuButton>();
			button.Option = option;
			Set(button, "_image", button.gameObject.AddComponent<Image>());
			var submenuObject = Child(menuObject, option + " Submenu");
			var tweener = submenuObject.AddComponent<SlideUITweener>();
			// Submenus move between x = -600 (xInTarget) and 300 (xOutTarget); the assertions
			// expect the selected option's submenu at 300 and every other at -600.
			tweener.xInTarget = -600f;
			tweener.xOutTarget = 300f;
			var submenu = submenuObject.AddComponent<MenuOverlaySubmenu>();
			Set(submenu, "_tweener", tweener);
			button.SubMenu = submenu;
			buttons[option] = button;
			submenus[option] = tweener;
		}
		Set(menu, "_buttonsPanel", panel);
		Set(menu, "_leftButtonsTweener", Child(menuObject, "Left Buttons").AddComponent<SlideUITweener>());
		Set(menu, "_rightButtonsTweener", Child(menuObject, "Right Buttons").AddComponent<SlideUITweener>());
		var backdrop = Child(menuObject, "Backdrop");
		backdrop.AddComponent<CanvasGroup>();
		Set(menu, "_backdrop", backdrop.AddComponent<TutorialBlackoutCanvas>());
		// The interaction owns the menu through its private _menu field, and the game exposes it
		// as InGamePauseMenu, which the test uses to open and close it.
		var pause = new GameObject("In Game Pause Menu").AddComponent<PauseMenuInteraction>();
		Set(pause, "_menu", menu);
		game.InGamePauseMenu = pause;
		// The menu object is activated only after all its fields are wired, and one frame lets its
		// startup run.
		menuObject.SetActive(true);
		EngineLoop.Step();
		// The level takes control, so the menu reads the venue from it when shown.
		level.AquireControl();
		Assert.False(pause.IsOpen);

		game.InGamePauseMenu.Show();
		// The positions checked below must match exactly, so these 30 frames must cover the whole
		// slide.
		EngineLoop.Step(30);

		Assert.True(pause.IsOpen);
		Assert.Equal(selected, menu.Selection);
		Assert.Same(buttons[selected].gameObject, EventSystem.current.currentSelectedGameObject);
		foreach (var option in buttons.Keys)
		{
			// IndexOf returns -1 for an option missing from hidden, so a button is expected active
			// exactly when its option is not listed.
			Assert.Equal(Array.IndexOf(hidden, option) < 0, buttons[option].gameObject.activeSelf);
			Assert.Equal(option == selected ? 300f : -600f, submenus[option].PositionX);
		}

		game.InGamePauseMenu.Hide();
		EngineLoop.Step(30);
		Assert.False(pause.IsOpen);
		// A second level in the Kitchen takes control, and reopening must show every button with
		// Goals selected, so nothing hidden for the first venue carries over.
		var kitchen = new GameObject("Next Level").AddComponent<Level>();
		kitchen.Venue = LTVenue.Kitchen;
		kitchen.AquireControl();
		game.InGamePauseMenu.Show();
		EngineLoop.Step(30);
		Assert.Equal(PauseMenuOptions.Goals, menu.Selection);
		foreach (var option in buttons.Keys)
		{
			Assert.True(buttons[option].gameObject.activeSelf);
			Assert.Equal(option == PauseMenuOptions.Goals ? 300f : -600f, submenus[option].PositionX);
		}
	}

	[Fact]
	public void TheBreadNameLabelShowsTheNewLanguageWhenALanguageButtonIsClicked()
	{
		var localization = new LocalizationService();
		GameServices.Register<LocalizationService>(localization);

		var label = new GameObject("Bread Name");
		label.AddComponent<Text>();
		var localizer = label.AddComponent<UITextLocalizer>();
		var ui = new GameObject("Bread Select UI");
		ui.AddComponent<RectTransform>();
		ui.AddComponent<SlideUITweener>();
		var breadSelect = ui.AddComponent<BreadSelectUI>();
		// BreadSelectUI writes bread names through its private _nameText, here a UITextLocalizer
		// on the label's Text.
		Set(breadSelect, "_nameText", localizer);
		var button = new GameObject("German").AddComponent<LanguageSelectionButton>();
		Set(button, "_locale", LocalizationService.Locale.de);
		// One frame runs the components' startup before a bread is chosen.
		EngineLoop.Step();

		breadSelect.SelectedBread = BreadTypes.Baguette;
		Assert.Equal("Baguette", label.GetComponent<Text>().text);
		breadSelect.SelectedBread = BreadTypes.Wholemeal;
		Assert.Equal("Wholemeal", label.GetComponent<Text>().text);

		// No frame is stepped after the click, so both the locale change and the new German name
		// must reach the label during OnClicked itself.
		button.OnClicked();

		Assert.Equal(LocalizationService.Locale.de, localization.CurrentLocale);
		Assert.Equal("Vollkornbrot", label.GetComponent<Text>().text);
	}

	[Theory]
	[InlineData(25000L, EGrades.APlusPlus)]
	[InlineData(12000L, EGrades.C)]
	[InlineData(6000L, EGrades.D)]
	[InlineData(100L, EGrades.E)]
	public void TheEndScreenGradingShowsTheGradeTheScoreEarned(long score, EGrades expected)
	{
		GameServices.Register<LocalizationService>(new LocalizationService());
		// Thresholds from A++ down to D: 20000, 15000, 13000, 10000, 5000. The rows check that
		// 25000 reaches A++, 12000 lies between 10000 and 13000 and so earns C, 6000 earns D, and
		// 100 falls below D into E.
		var level = ScriptableObject.CreateInstance<DemolishLevelAsset>();
		level.Scoring.APlusPlus = 20000f;
		level.Scoring.A = 15000f;
		level.Scoring.B = 13000f;
		level.Scoring.C = 10000f;
		level.Scoring.D = 5000f;
		var grading = BuildGrading();

		grading.Initialize(Grading.Modes.Success);
		for (int i = 0; i < 5; i++)
		{
			// Row i holds grade value 4 - i, so row 0 holds value 4 and row 4 holds value 0; each
			// row shows its threshold formatted with group separators and whether the score beat
			// it.
			var grade = (EGrades)(4 - i);
			grading.SetCriteriaValues(i,
				UITextCustomLocalized.CreateParametrizedFunction("getAScoreOfXOrBetter", level.Scoring.ScoreForGrade(grade).ToString("N0")),
				() => score.ToString("N0"), level.BeatScoreForGrade(score, grade));
		}
		// SkipAnimation moves straight to the final state, so the grade can be read without
		// stepping frames.
		grading.SkipAnimation();

		Assert.Equal(expected, grading.CurrentGrade);
		// _grades is read back through reflection; only the card whose index equals the expected
		// grade's int value should be active.
		var shown = (GameObject[])Get(grading, "_grades");
		for (int i = 0; i < shown.Length; i++)
		{
			Assert.Equal(i == (int)expected, shown[i].activeSelf);
		}
	}

	[Fact]
	public void ACriterionOfTheEndScreenIsWrittenInTheCurrentLanguage()
	{
		var localization = new LocalizationService();
		GameServices.Register<LocalizationService>(localization);
		var grading = BuildGrading();
		grading.Initialize(Grading.Modes.Success);
		// The criterion takes 90 seconds formatted by NumberX.ToShortTimeString, which the
		// assertion below expects to show as 1:30.
		grading.SetCriteriaValues(0, UITextCustomLocalized.CreateParametrizedFunction("finishInXTimeOrLess", NumberX.ToShortTimeString(90f)), () => "", true);
		// BuildGrading left the prefab inactive, and GetComponentInChildren skips inactive objects
		// by default, so this returns a row made from the prefab and not the prefab itself.
		var criterion = grading.GetComponentInChildren<GradingCriteria>();
		var label = (UITextCustomLocalized)Get(criterion, "_label");
		EngineLoop.Step();

		grading.SkipAnimation();
		// Only the start of the label and the time inside it are checked, since the value sits
		// inside a color tag.
		Assert.StartsWith("Finish in <color=#", label.DisplayedText);
		Assert.Contains("1:30", label.DisplayedText);

		// No frame is stepped after the locale changes, so the displayed text must update on the
		// change itself.
		localization.CurrentLocale = LocalizationService.Locale.fr;
		Assert.StartsWith("Terminer en <color=#", label.DisplayedText);
	}

	/// <summary>
	/// The end screen's grading panel: a grade card for each grade and five criteria rows made from a prefab.
	/// </summary>
	private static Grading BuildGrading()
	{
		var root = new GameObject("Grading");
		root.AddComponent<RectTransform>();
		var grading = root.AddComponent<Grading>();
		// Card i is named after (EGrades)i, so reading _grades at (int)grade finds that grade's
		// card.
		var grades = new GameObject[Enum.GetValues(typeof(EGrades)).Length];
		var gradesParent = Child(root, "Grades");
		for (int i = 0; i < grades.Length; i++)
		{
			grades[i] = Child(gradesParent, ((EGrades)i).ToString());
		}
		// Five parents, one for each criteria row; Child gives each one a RectTransform, which
		// GetComponent then returns.
		var parents = new RectTransform[5];
		for (int i = 0; i < parents.Length; i++)
		{
			parents[i] = Child(root, "Criteria " + i).GetComponent<RectTransform>();
		}

		var prefab = Child(root, "Criteria Prefab");
		var criteria = prefab.AddComponent<GradingCriteria>();
		// The label and value objects each hold a Text and a UITextCustomLocalized; the language
		// test reads _label back.
		Set(criteria, "_label", Child(prefab, "Label").AddComponent<Text>().gameObject.AddComponent<UITextCustomLocalized>());
		Set(criteria, "_value", Child(prefab, "Value").AddComponent<Text>().gameObject.AddComponent<UITextCustomLocalized>());
		Set(criteria, "_tick", Child(prefab, "Tick").AddComponent<Image>());
		Set(criteria, "_cross", Child(prefab, "Cross").AddComponent<Image>());
		// Empty arrays are given instead of null, so the criteria have no backgrounds to switch
		// when achieved or failed.
		Set(criteria, "_achievedBackgrounds", new Image[0]);
		Set(criteria, "_failedBackgrounds", new Image[0]);

		Set(grading, "_magicMarmalade", Child(root, "Magic Marmalade"));
		Set(grading, "_gradesParent", gradesParent);
		Set(grading, "_grades", grades);
		Set(grading, "_gradeCriteriaParents", parents);
		Set(grading, "_gradingCriteriaPrefab", criteria);
		// The rows are instantiated while the prefab is still active, so the copies start active;
		// the prefab is turned off afterwards.
		grading.InstantiateCriteriaPrefab();
		prefab.SetActive(false);
		return grading;
	}

	/// <summary>
	/// SetParent with worldPositionStays false keeps the child's local transform at its defaults
	/// under the parent.
	/// </summary>
	private static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.AddComponent<RectTransform>();
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>
	/// Walks from the runtime type up through its base types, because GetField with these flags
	/// never returns a private field declared on a base class. Throws MissingFieldException when no
	/// type in the chain has the field, so a renamed field fails the test at once.
	/// </summary>
	private static FieldInfo Field(Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (field != null)
			{
				return field;
			}
		}
		throw new MissingFieldException(name);
	}

	private static void Set(object target, string name, object value)
	{
		Field(target.GetType(), name).SetValue(target, value);
	}

	private static object Get(object target, string name)
	{
		return Field(target.GetType(), name).GetValue(target);
	}
}
