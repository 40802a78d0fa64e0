/*
 * Builds the scene contents each game mode needs besides the bread, and wires the boot scene's
 * HUD, end screens and bread select menu to the mode play states. BuildLevelContents runs per
 * level: it always adds the surroundings first, then adds the epilogue car or the space battle by
 * venue, then adds one mode's props by the mode passed in. BuildModeUI runs once on the boot root
 * and game. It links end screens to play states and registers BuildCarCrashScene as the builder of
 * the baked crash scene. The small helpers below build labels, digit rows and animated displays
 * shared by both paths. ClipEvents sends timed messages that stand in for an animation clip's
 * events.
 */
using UnityEngine;
using ZenriVik;

namespace Host
{
    /// <summary>
    /// The parts of the game modes other than the story: what a level's scene holds for its mode besides the bread
    /// (cheese slices, smashable props, a checkpoint course, a goal plate, the tutorial's slides and bounds, the free roam's
    /// breads, the epilogue's car and its crash scene, the space battle), and the boot scene's HUD displays, end screens and
    /// menu parts the modes' states are wired to.
    /// </summary>
    public static class Modes
    {
        /// <summary>
        /// The order matters. Surroundings comes first for every level. The epilogue car is added
        /// and then the mode switch still runs. The space battle returns before the switch, so it
        /// gets only what BuildSpaceBattle makes. The mode comes in as a parameter and can differ
        /// from level.GameMode, which Surroundings reads instead.
        /// </summary>
        public static void BuildLevelContents(GameObject levelObject, Level level, LTGameMode mode)
        {
            // For the May4th venue this adds nothing, not even a floor, so the space battle level
            // has no ground under it.
            Bread.Surroundings(levelObject, level);
            if (level.Venue == LTVenue.Epilogue)
            {
                // Epilogue is a venue, not a mode, so after its car is built control falls through
                // to the switch and the level's mode content is added too.
                BuildEpilogue(levelObject);
            }
            if (level.Venue == LTVenue.May4th)
            {
                BuildSpaceBattle(levelObject, level);
                // Skips the switch, so a space battle level never gets the zero gravity thrusters
                // or a second plate. BuildSpaceBattle already adds its own plate.
                return;
            }
            // Modes with no case here, such as Story, get nothing beyond the surroundings and any
            // epilogue car.
            switch (mode)
            {
                case LTGameMode.CheeseHunt:
                    BuildCheeseHunt(levelObject, level);
                    break;
                case LTGameMode.Demolish:
                    BuildDemolish(levelObject);
                    break;
                case LTGameMode.Circuit:
                    BuildCircuit(levelObject);
                    break;
                case LTGameMode.Tutorial:
                    BuildTutorial(levelObject);
                    break;
                case LTGameMode.PointToPoint:
                    Plate(levelObject);
                    break;
                case LTGameMode.ZeroGravity:
                    // The thrusters go on the bread's own object, beside its control. After that,
                    // zero gravity shares the goal plate with point to point.
                    Boot.Add<BreadZeroGThrustersController>(level.Bread.gameObject);
                    Plate(levelObject);
                    break;
                case LTGameMode.FreeRoam:
                    BuildFreeRoam(levelObject, level);
                    break;
            }
        }

        /// <summary>
        /// The space battle (May 4th): a zero gravity level of its own scene ("iab_may4th", which the game tells the battle
        /// by) and its goals: within three minutes, edible, ten rye fighters, five turrets, 40% accuracy.
        /// </summary>
        public static void AddSpaceBattle(System.Collections.Generic.List<GameModeAsset> modes)
        {
            // List.Find returns the first match. If modes holds no zero gravity mode, zeroGravity
            // is null, and the reflected GetValue below throws on the null target.
            var zeroGravity = modes.Find(m => m.GameMode == LTGameMode.ZeroGravity);
            var level = ScriptableObject.CreateInstance<May4thLevelAsset>();
            level.Venue = LTVenue.May4th;
            // A chained assignment, so the scene name, the asset name and the leaderboard name are
            // all "iab_may4th". ScenePath below is built from the same value.
            level.SceneName = level.name = level.LeaderboardName = "iab_may4th";
            // The leaderboard is declared with Steamworks' ascending sort method, where lower
            // scores rank higher.
            Steamworks.Internal.PartnerSite.DeclareLeaderboard(level.LeaderboardName, Steamworks.ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending);
            level.ScenePath = "Scenes/" + level.SceneName;
            // Par time is in seconds: 180 is three minutes. The thresholds that follow are the
            // battle's goals, in the units the level asset reads them in.
            level.May4thParTime = 180f;
            level.May4thEdibilityThreshold = 50;
            level.May4thDeadRyeFightersThreshold = 10;
            level.May4thDeadTurretsThreshold = 5;
            level.May4thAccuracyThreshold = 40;
            // The level list is a private instance field on the generic base class, so it is read
            // through reflection. Add only compiles because May4thLevelAsset is a
            // ZeroGravityModeLevelAsset. The battle level goes after the zero gravity mode's
            // existing levels.
            var levels = typeof(GameModeAsset<ZeroGravityModeLevelAsset>).GetField("_levels", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            ((System.Collections.Generic.List<ZeroGravityModeLevelAsset>)levels.GetValue(zeroGravity)).Add(level);
        }

        /// <summary>
        /// The space battle's scene: the bread as the player's fighter (its ship controls, rigid body, trail, engine noise and
        /// the follow camera, handed over when the intro cinematic ends), the intro cinematic (skipped by two presses, else
        /// ended by its clip), the battle's clock and music, the enemy's turrets and the goal plate.
        /// </summary>
        private static void BuildSpaceBattle(GameObject levelObject, Level level)
        {
            // The fighter is the bread's own object. The ship's parts are added beside the bread
            // components that Bread.Build put there.
            var fighter = level.Bread.gameObject;
            // The added Rigidbody has gravity off, so the fighter drifts with no force pulling it
            // down.
            Boot.Add<Rigidbody>(fighter).useGravity = false;
            Boot.Add<AlignTransform>(fighter);
            var ship = Boot.Add<PlayerShipControlWithRoll>(fighter);
            // The ship control is built disabled, and nothing in this method turns it on.
            ship.enabled = false;
            fighter.tag = "Player";
            Boot.Add<TrailRenderer>(Boot.Child(fighter, "Trail"));
            Boot.Set(ship, "_shipModel", Boot.Child(fighter, "Ship Model").transform);
            Boot.Set(ship, "_keys", new FighterKeys());
            // An empty array rather than null: the ship has zero boosters.
            Boot.Set(ship, "_boosters", new BoosterRocket[0]);
            // Speeds run 5 minimum, 10 default and 20 maximum, so the default sits between the
            // bounds.
            Boot.Set(ship, "_minSpeed", 5f);
            Boot.Set(ship, "_defaultSpeed", 10f);
            Boot.Set(ship, "_maxSpeed", 20f);
            // The damage vignette is a UI child of the level, not of the fighter.
            Boot.Set(ship, "_vignette", Boot.Add<UnityEngine.UI.RawImage>(Boot.UIChild(levelObject, "Damage Vignette")));
            Boot.Set(ship, "_explosionParticle", Boot.Prefab<ParticleSystem>("Fighter Explosion").gameObject);
            var follow = Boot.Add<SmoothFollow2>(Boot.Child(levelObject, "Follow Camera"));
            follow.target = fighter.transform;
            // The follow camera gets one default-constructed profile, so its profile list is never
            // empty.
            Boot.Set(follow, "_cameraProfiles", new System.Collections.Generic.List<SFCameraProfile> { new SFCameraProfile() });
            Boot.Set(ship, "_followCamera", follow);
            Boot.Set(ship, "_enginenoise", Boot.Add<PlayerEngineNoise>(fighter));

            // The intro cinematic object carries the Animator that ClipEvents reads, the
            // completion component, and the clip's events.
            var cinematic = Boot.Child(levelObject, "Intro Cinematic");
            Boot.Add<Animator>(cinematic);
            var intro = Boot.Add<IntroCinematicComplete>(cinematic);
            Boot.Set(intro, "_breadSlice", fighter);
            // The cinematic camera is listed as the one object to hide. The show list is empty
            // rather than null.
            Boot.Set(intro, "_cinematicObjectsToHide", new[] { Boot.Child(cinematic, "Cinematic Camera") });
            Boot.Set(intro, "_cinematicObjectsToShow", new GameObject[0]);
            var skip = Boot.UIChild(cinematic, "Skip Prompt");
            // The skip prompt starts inactive.
            skip.SetActive(false);
            Boot.Set(intro, "_skipPrompt", skip);
            Boot.Set(intro, "_skipTime", 2f);
            var clock = Boot.Add<May4thCountdownTimer>(Boot.Child(levelObject, "Battle Clock"));
            Boot.Set(clock, "_label", Label(clock.gameObject, "Time"));
            // The battle clock and the music are both handed to the intro component rather than
            // started here.
            Boot.Set(intro, "_countdown", clock);
            var music = Boot.Add<May4thMusic>(Boot.Child(levelObject, "Battle Music"));
            Boot.Set(music, "_intro", Boot.Add<AudioSource>(Boot.Child(music.gameObject, "Intro")));
            Boot.Set(music, "_loop", Boot.Add<AudioSource>(Boot.Child(music.gameObject, "Loop")));
            Boot.Set(intro, "_introMusic", music);
            // One event at 30 seconds of game time sends "CinematicEnd" to the cinematic object's
            // components. With no State set, the 30 seconds count from the component's first
            // Update. If the animator's "Skip" bool turns true first, ClipEvents disables itself
            // and the message never goes out.
            Boot.Add<ClipEvents>(cinematic).Events = new[] { (30f, "CinematicEnd") };

            var turrets = Boot.Child(levelObject, "Turrets");
            // Five turrets in a row at x = 40i − 80, that is −80, −40, 0, 40 and 80, all at y −20
            // and z 200.
            for (int i = 0; i < 5; i++)
            {
                var turret = Boot.Child(turrets, "Turret " + i);
                turret.transform.position = new Vector3(40f * i - 80f, -20f, 200f);
                // Kinematic, so physics forces don't move the turret while its collider still
                // registers hits.
                Boot.Add<Rigidbody>(turret).isKinematic = true;
                Boot.Add<BoxCollider>(turret);
                var health = Boot.Add<TurbolaserHealth>(turret);
                Boot.Set(health, "_aliveObjects", new[] { Boot.Child(turret, "Alive") });
                var wreck = Boot.Child(turret, "Wreck");
                // The wreck starts inactive and the alive child active. The health component is
                // handed both sets.
                wreck.SetActive(false);
                Boot.Set(health, "_deadObjects", new[] { wreck });
            }
            // The same goal plate as point to point, at (0, 0, 8).
            Plate(levelObject);
        }

        /// <summary>
        /// The epilogue's road: Bob's running car (its body, whose boot pops open on a bump, the steering wheel, the front
        /// axle and the road it drives on) with Bob at the wheel. The road holds no segments (its generator, which spawns
        /// spline pieces from a pool, is left off): the car stands still on it.
        /// </summary>
        private static void BuildEpilogue(GameObject levelObject)
        {
            // Drift adjustments come every 2 to 5 seconds and speed bumps every 3 to 6, each as a
            // FloatRange. The side displacement is capped at 1.
            var car = Boot.Add<RunningCar>(Boot.Child(levelObject, "Bob's Car"));
            car.SideDriftAdjustIntervalSec = new FloatRange(2f, 5f);
            car.SpeedBumpIntervalRange = new FloatRange(3f, 6f);
            car.MaxSideDisplacement = 1f;
            car.Road = Boot.Add<DynamicRoad>(Boot.Child(levelObject, "Road"));
            // The road is set on the car before Driving runs, because Driving hands car.Road to
            // the steering.
            car.Road.enabled = false;
            car.Body = Boot.Add<CarBody>(Boot.Child(car.gameObject, "Body"));
            Boot.Set(car.Body, "_animator", Boot.Add<Animator>(car.Body.gameObject));
            car.Body.BootHinge = Boot.Add<Rigidbody>(Boot.Child(car.Body.gameObject, "Boot"));
            car.Body.OpenedBootTransform = Boot.Child(car.Body.gameObject, "Boot Opened").transform;
            // The opened boot pose is the hinge turned −60 degrees about x.
            car.Body.OpenedBootTransform.localRotation = Quaternion.Euler(-60f, 0f, 0f);
            car.SteeringWheel = Boot.Add<CarSteeringWheel>(Boot.Child(car.gameObject, "Steering Wheel"));
            car.FrontAxel = Boot.Add<CarAxel>(Boot.Child(car.gameObject, "Front Axle"));
            var bob = Boot.Add<BobTheDriver>(Boot.Child(car.gameObject, "Bob"));
            bob.Car = car;
            bob.DriverAnimator = Boot.Add<Animator>(bob.gameObject);
            // His controller's layers for the shock, which he weights in as the bread touches him.
            bob.DriverAnimator.runtimeAnimatorController = new AnimatorControllerAsset { name = "Bob", Layers = new[] { "Shock", "Shock2" } };
            bob.MaxTurnAngle = 30f;
            bob.LookSpeedRange = new FloatRange(1f, 3f);
            bob.LookUpdateInterval = new FloatRange(1f, 4f);
            Boot.Set(bob, "_engineSfxPosition", Boot.Child(car.gameObject, "Engine").transform);
            // Called last, so car.Road and bob are already set when the steering takes them.
            Driving(car, bob);
        }

        /// <summary>
        /// The car's tail lights and its driving: on the road, then braking for a bump every 8 to 18 seconds.
        /// </summary>
        private static void Driving(RunningCar car, BobTheDriver bob)
        {
            // Each tail light gets its own Material instance from the "Tail Light" shader, so
            // changing one light's material leaves the other unchanged.
            car.LeftTailLight = Boot.Add<MeshRenderer>(Boot.Child(car.gameObject, "Left Tail Light"));
            car.RightTailLight = Boot.Add<MeshRenderer>(Boot.Child(car.gameObject, "Right Tail Light"));
            car.LeftTailLight.material = new Material(Shader.Find("Tail Light"));
            car.RightTailLight.material = new Material(Shader.Find("Tail Light"));
            // The steering object is a child of the car and drives it from bob and the car's road.
            var steering = Boot.Add<DrivingSteering>(Boot.Child(car.gameObject, "Driving"));
            steering.Driver = bob;
            steering.Road = car.Road;
        }

        /// <summary>
        /// The epilogue's car crash scene: its cutscene, an animator whose clip's events play the cutscene's sounds, record
        /// the epilogue as completed and return to the menu.
        /// </summary>
        private static void BuildCarCrashScene()
        {
            // The scene name is read from the game's scene manager when this runs. BuildModeUI
            // registers this builder under that same name plus "_baked".
            var sceneName = LTGame.Instance.SceneManager.EpilogueCarCrashSceneName;
            // The marker stays inactive while components are added and fields set. Unity doesn't
            // run Awake on an inactive object until the object is activated at the end.
            var marker = Boot.Inactive(sceneName);
            var scene = Boot.Add<Scene>(marker);
            scene.SceneName = sceneName;
            scene.ScenePath = "Scenes/" + sceneName;
            var cutscene = Boot.Child(marker, "Cutscene");
            Boot.Add<Animator>(cutscene);
            var sounds = Boot.Add<EpilogueCrashSoundEffects>(cutscene);
            Boot.Set(sounds, "_nigelsCar", Boot.Child(marker, "Nigel's Car").transform);
            Boot.Set(sounds, "_bobsCar", Boot.Child(marker, "Bob's Car"));
            Boot.Add<EpilogueCompleted>(cutscene);
            Boot.Add<ReturnToMainMenu>(cutscene);
            // Times are in seconds and must stay in ascending order, because ClipEvents stops at
            // the first event not yet due. The two events at 6 fire in the same Update, in listed
            // order: "OnAnimationEnded", then "Complete".
            Boot.Add<ClipEvents>(cutscene).Events = new[]
            {
                (0f, "OnAnimationStarted"), (1f, "OnCameraPositionInsideCar"), (2f, "OnNigelParked"), (2.5f, "OnNigelCarDoorOpen"),
                (3f, "OnNigelFootstep"), (3.5f, "OnNigelCarDoorClose"), (4f, "OnStartDramaticMusic"), (5f, "OnStartSurgeonMusic"),
                (6f, "OnAnimationEnded"), (6f, "Complete"), (6.5f, "PlayCreditsSong"), (8f, "SendSignal"),
            };
            // Activating last lets every component start with its references already in place.
            marker.SetActive(true);
        }

        /// <summary>
        /// The free roam's breads: one of each type in the pool, the level's bread as the wholemeal one ("bread"), all kept
        /// inactive until the intro enables the one picked on the bread select screen; the playable marker holds the pool.
        /// </summary>
        private static void BuildFreeRoam(GameObject levelObject, Level level)
        {
            // The pool object holds the level's bread and the three built breads as its children.
            var poolObject = Boot.Child(levelObject, "Free Roam Breads");
            var pool = Boot.Add<FreeRoamBreadPool>(poolObject);
            // worldPositionStays is false, so the bread keeps its local position values, now
            // relative to the pool.
            level.Bread.transform.SetParent(poolObject.transform, false);
            level.Bread.name = "bread";
            foreach (var name in new[] { "CrackerbreadControl", "BaguetteBreadControl", "BagelBreadControl" })
            {
                // Each Bread.Build adds a full bread under the pool, with its own camera rig and
                // PlayableBread, and returns its control, which is then renamed.
                Bread.Build(poolObject).name = name;
            }
            // The level's PlayableBread becomes this new one on the pool. It holds the pool, and
            // the level's bread as the current bread.
            level.PlayableBread = Boot.Add<PlayableBread>(poolObject);
            level.PlayableBread.BreadPool = pool;
            level.PlayableBread.Bread = level.Bread;
        }

        /// <summary>
        /// The bread select screen's panel: the picked bread's name, which starts the free roam level when clicked.
        /// </summary>
        private static void BuildBreadSelect(GameObject root)
        {
            // The path must exist under root. Transform.Find returns null for a missing path, and
            // GetComponent on null throws.
            var screen = root.transform.Find("MainMenuLogic/Bread Select").GetComponent<BreadSelectScreenActivity>();
            var panel = Boot.UIChild(screen.gameObject, "Bread Select Panel");
            Boot.Add<SlideUITweener>(panel);
            var ui = Boot.Add<BreadSelectUI>(panel);
            var name = Boot.Add<UITextLocalizer>(Label(panel, "Bread Name").gameObject);
            // Clicking the name text calls the BreadSelectUI's BreadNameClicked.
            Boot.Add<UnityEngine.UI.Button>(name.gameObject).onClick.AddListener(ui.BreadNameClicked);
            Boot.Set(ui, "_nameText", name);
            Boot.Set(screen, "_ui", ui);
            // The bread select's cameras: a view on each bread, named after it. The breads to pick, in order, each seen by
            // its view and unlocked by the mode it is played in; the navigation's list and first selection.
            var cameras = Boot.Add<BreadSelectCameraController>(Boot.Child(screen.gameObject, "Bread Select Cameras"));
            var data = root.transform.Find("MainMenuLogic").GetComponent<MainMenuData>();
            var unlockModes = new[] { LTGameMode.Story, LTGameMode.CheeseHunt, LTGameMode.Demolish, LTGameMode.Circuit };
            // Enum.GetValues returns the values sorted by value, so views and selectables are made
            // in enum order.
            foreach (BreadTypes bread in System.Enum.GetValues(typeof(BreadTypes)))
            {
                var view = Boot.Add<CameraCircuitNode>(Boot.Child(cameras.gameObject, bread.ToString()));
                view.ViewName = bread.ToString();
                view.Camera = Boot.Add<Engine.FixedCamera>(view.gameObject);
                Boot.Set(view, "m_transitions", new System.Collections.Generic.List<CameraCircuitTransition>());
                var selectable = Boot.Add<SelectableBreadType>(Boot.Child(data.Breads.gameObject, bread.ToString()));
                Boot.Set(selectable, "_breadType", bread);
                // The enum value indexes unlockModes, so BreadTypes values must lie in 0 to 3. For
                // example, value 2 unlocks in Demolish. A value of 4 or more throws
                // IndexOutOfRangeException.
                Boot.Set(selectable, "_unlockMode", unlockModes[(int)bread]);
                selectable.Camera = view;
                // Appended in enum order, so index 0 of the list is the lowest BreadTypes value.
                data.Breads.SelectableBreads.Add(selectable);
            }
            var navigation = screen.GetComponent<BreadSelectNavigation>();
            navigation.SelectableBreads = data.Breads.SelectableBreads;
            // The first selection is the first appended bread. This needs BreadTypes to have at
            // least one value.
            navigation.SelectedBread = data.Breads.SelectableBreads[0];
            data.BreadSelectCameras = cameras;
        }

        /// <summary>
        /// The boot scene's parts of the modes other than the story: the HUD's rampage display and countdown, and
        /// what each mode's play state is wired to (its end screen and prefabs).
        /// </summary>
        public static void BuildModeUI(GameObject root, LTGame game)
        {
            // Only wires objects: each mode's end screen is built by Boot.EndScreen and set on
            // that mode's play state under its end level controller field.
            var hud = game.HUDView.gameObject;
            var rampage = Boot.UIChild(hud, "Rampage HUD");
            // A chained assignment: the HUD view and the local variable refer to the same
            // RampageHudUI.
            var rampageHud = game.HUDView.RampageHUD = Boot.Add<RampageHudUI>(rampage);
            rampageHud._animator = Boot.Add<Animator>(rampage);
            // The combo bar is the RectTransform of "Combo Time" nested inside "TimeBar".
            Boot.Set(rampageHud, "_rampageComboTimeBar", Boot.UIChild(Boot.UIChild(rampage, "TimeBar"), "Combo Time").GetComponent<RectTransform>());
            rampageHud.RampageCommitedScore = MultiplyDisplay(rampage, "Commited Score");
            rampageHud.RampageComboBaseScore = MultiplyDisplay(rampage, "Combo Base Score");
            var multiply = Boot.UIChild(rampage, "Multiplier");
            rampageHud.RampageMultiply = Boot.Add<RampageScoreUI>(multiply);
            var multiplyDigits = Boot.UIChild(multiply, "Digits");
            Boot.Set(rampageHud.RampageMultiply, "_layoutGroup", Boot.Add<UnityEngine.UI.HorizontalLayoutGroup>(multiplyDigits));
            // One digit prefab, given its Text and Outline once, is shared by all three multiplier
            // digits below.
            var digitText = Boot.Prefab<UITextUnlocalized>("Rampage Digit Text");
            Boot.Add<UnityEngine.UI.Text>(digitText.gameObject);
            Boot.Add<UnityEngine.UI.Outline>(digitText.gameObject);
            for (int i = 0; i < 3; i++)
            {
                var digit = Boot.UIChild(multiplyDigits, "Digit " + i);
                var scoreDigit = Boot.Add<RampageScoreDigit>(digit);
                Boot.Set(scoreDigit, "_layoutElement", Boot.Add<UnityEngine.UI.LayoutElement>(digit));
                Boot.Set(scoreDigit, "_textPrefab", digitText);
            }

            var countdown = Boot.UIChild(rampage, "Countdown");
            // The same CountdownTimerUI is set on both the rampage HUD and the HUD view.
            var timer = rampageHud.CountdownTimer = game.HUDView.CountdownTimer = Boot.Add<CountdownTimerUI>(countdown);
            Boot.Set(timer, "_timeText", Label(countdown, "Time"));
            // This is the same CrackerCounterAnimator-plus-tweener pair that the Animator helper
            // builds, done inline because the timer takes the animator first.
            Boot.Set(timer, "_animator", Boot.Add<CrackerCounterAnimator>(countdown));
            Boot.Set(timer.GetComponent<CrackerCounterAnimator>(), "_tweener", Boot.Add<SlideUITweener>(countdown));
            timer.FiveSecondsLeftCountdownText = Boot.Add<TextMeshUnlocalized>(Boot.Child(countdown, "Five Seconds Left"));

            var grades = Boot.UIChild(rampage, "Grades");
            rampageHud.Grades = Boot.Add<RampageGradesUI>(grades);
            foreach (var grade in new[] { "APlus", "A", "B", "C", "D", "E", "F" })
            {
                var gradeObject = Boot.UIChild(grades, grade);
                var gradeUI = Boot.Add<RampageGradeUI>(gradeObject);
                gradeUI.Background = Boot.Add<UnityEngine.UI.Image>(Boot.UIChild(gradeObject, "Background"));
                gradeUI.GradeGraphic = Boot.Add<UnityEngine.UI.Image>(Boot.UIChild(gradeObject, "Grade"));
                gradeUI.GradeActualPctFill = Boot.Add<UnityEngine.UI.Image>(Boot.UIChild(gradeObject, "Actual Fill"));
                gradeUI.GradeIncrementPctFill = Boot.Add<UnityEngine.UI.Image>(Boot.UIChild(gradeObject, "Increment Fill"));
                // The field name is built from the grade string, for example "APlus" gives
                // "GradeAPlus". GetField(string) finds public fields only, so every listed grade
                // needs a public field of that name.
                typeof(RampageGradesUI).GetField("Grade" + grade).SetValue(rampageHud.Grades, gradeUI);
            }

            var demolishPlay = game.GameLogic.DemolishModePlayState;
            var demolishEnd = Boot.EndScreen<DemolishEndLevelController, DemolishModeEndScreenUI>(root, "Demolish End Screen");
            // Passing true to GetComponentInChildren also searches inactive children, so the UI is
            // found even while the end screen is hidden.
            demolishEnd.EndScreenUI = demolishEnd.GetComponentInChildren<DemolishModeEndScreenUI>(true);
            Boot.Set(demolishPlay, "_endLevelController", demolishEnd);
            // ScoreDrop makes a separate prefab for each name, so score drops and multiplier drops
            // don't share an object.
            Boot.Set(demolishPlay, "_dropPrefab", ScoreDrop("Score Drop"));
            Boot.Set(demolishPlay, "_multiplierDropPrefab", ScoreDrop("Multiplier Drop"));

            var circuit = Boot.UIChild(hud, "Circuit HUD");
            var circuitHud = game.HUDView.CircuitHUD = Boot.Add<CircuitHudUI>(circuit);
            circuitHud.CountdownUI = Boot.Add<CircuitCountdownUI>(Boot.UIChild(circuit, "Countdown"));
            Boot.Set(circuitHud.CountdownUI, "_text", Label(circuitHud.CountdownUI.gameObject, "Text"));
            circuitHud.TimeUI = TimeDisplay(circuit, "Time");
            circuitHud.BestTimeUI = TimeDisplay(circuit, "Best Time");
            circuitHud.SplitTimeUI = TimeDisplay(circuit, "Split Time");
            circuitHud.SplitDifferenceUI = TimeDisplay(circuit, "Split Difference");
            // Animator here calls this class's helper method, which returns a
            // CrackerCounterAnimator, not UnityEngine's Animator component type.
            circuitHud.ResetUIAnimator = Animator(Boot.UIChild(circuit, "Reset Prompt"));
            Boot.Set(circuitHud, "_gripMeterAnimator", Animator(Boot.UIChild(circuit, "Grip Meter")));
            Boot.Set(game.GameLogic.CircuitModePlay, "_endLevelController", Boot.EndScreen<CircuitEndLevelController, CircuitModeEndScreenUI>(root, "Circuit End Screen"));

            var popup = Boot.Add<AnimatedLevelIntroPopupUI>(Boot.UIChild(hud, "Zero Gravity Intro Popup"));
            popup.Animator = Boot.Add<Animator>(popup.gameObject);
            Boot.Set(popup, "_duration", 2f);
            game.HUDView.ZeroGravityIntroPopup = popup;
            game.HUDView.FuelMeter = Boot.UIChild(hud, "Fuel Meter");
            // The fish eye effect sits on the main camera, disabled, under a
            // CameraEffectController that holds it.
            var effects = Boot.Add<CameraEffectController>(game.MainCamera.gameObject);
            effects.FishEyeEffect = Boot.Add<FishEyePostEffect>(game.MainCamera.gameObject);
            effects.FishEyeEffect.enabled = false;
            var zeroGEnd = Boot.EndScreen<ZeroGravityEndLevelController, ZeroGEndScreen>(root, "Zero Gravity End Screen");
            Boot.Set(zeroGEnd, "_toastPrompt", ToastPrompt(zeroGEnd.gameObject));
            // The cast throws InvalidCastException unless the game logic's zero gravity state is a
            // ZeroGravityModePlay. The cast is needed to set StartingVolumePrefab below.
            var zeroGPlay = (ZeroGravityModePlay)game.GameLogic.ZeroGravityModePlay;
            Boot.Set(zeroGPlay, "_endLevelController", zeroGEnd);
            var tutorialEnd = Boot.EndScreen<TutorialEndLevelController, TutorialEndScreen>(root, "Tutorial End Screen");
            Boot.Set(tutorialEnd, "_toastPrompt", ToastPrompt(tutorialEnd.gameObject));
            Boot.Set(tutorialEnd, "_backdrop", Blackout(tutorialEnd.gameObject, "Backdrop"));
            // One localisation key for each objective, in the order the tutorial end screen shows
            // them.
            Boot.Set(tutorialEnd, "_objectiveTextKeys", new[] { "tutorialObjectiveMovement", "tutorialObjectivePreciseMovement", "tutorialObjectiveClimbing", "tutorialObjectiveNudging", "tutorialObjectiveJumping" });
            Boot.Set(tutorialEnd, "_stepCompleteBottomTextKey", "tutorialStepComplete");
            Boot.Set(tutorialEnd, "_tutorialCompleteBottomTextKey", "tutorialComplete");
            var tutorialScreen = tutorialEnd.GetComponentInChildren<TutorialEndScreen>(true);
            Boot.Set(tutorialScreen, "_continueButton", Boot.UIChild(tutorialScreen.gameObject, "Continue Button"));
            Boot.Set(tutorialScreen, "_homeButton", Boot.UIChild(tutorialScreen.gameObject, "Home Button"));
            Boot.Set(tutorialScreen, "_bottomText", Boot.Add<UITextLocalizer>(Label(tutorialScreen.gameObject, "Bottom Text").gameObject));
            // Reads EndScreen's private _gradingPrefab off the tutorial screen. The next line then
            // reads that Grading's private criteria prefab and copies it onto the screen. If
            // _gradingPrefab is still null, the second GetValue has no target and throws.
            var grading = typeof(EndScreen).GetField("_gradingPrefab", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(tutorialScreen);
            Boot.Set(tutorialScreen, "_gradingCriteriaPrefab", typeof(Grading).GetField("_gradingCriteriaPrefab", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(grading));
            Boot.Set(tutorialScreen, "_gradingCriteriaParent", Boot.UIChild(tutorialScreen.gameObject, "Objective").GetComponent<RectTransform>());
            Boot.Set(game.GameLogic.TutorialPlayState, "_endLevelController", tutorialEnd);
            Boot.Set(game.GameLogic.PointToPointPlayState, "_endLevelController", Boot.EndScreen<PointToPointEndLevelController, PointToPointEndScreenUI>(root, "Point To Point End Screen"));
            zeroGPlay.StartingVolumePrefab = Boot.Prefab<StartingAreaVolume>("Starting Area Volume");
            // The starting volume prefab gets a trigger sphere, so entering it raises trigger
            // events without a physical collision.
            Boot.Add<SphereCollider>(zeroGPlay.StartingVolumePrefab.gameObject).isTrigger = true;
            BuildBreadSelect(root);
            var controls = Boot.UIChild(hud, "May 4th Controls Popup");
            Boot.Add<CanvasGroup>(controls);
            // The popup gets a CanvasGroup before FadeAlphaAfterDelay. It fades after a 3 second
            // delay over 1 second.
            game.May4thControlsPopup = Boot.Add<FadeAlphaAfterDelay>(controls);
            Boot.Set(game.May4thControlsPopup, "_delay", 3f);
            Boot.Set(game.May4thControlsPopup, "_fadeDuration", 1f);
            // The crash scene isn't built now. BuildCarCrashScene is registered to run under the
            // baked scene's name.
            UnityEngine.Internal.EngineLoop.RegisterScene(game.SceneManager.EpilogueCarCrashSceneName + "_baked", BuildCarCrashScene);
            // The car crash cutscene's sounds, one second each, beside the game's other sounds.
            var files = root.transform.Find("Audio Files").gameObject;
            // Eleven ids, split on single spaces. Each gets a clip of 48000 samples, mono, at
            // 48000 Hz, not streamed: 48000 / 48000 makes each clip one second long.
            foreach (var id in "LightRainLoop RainInt NigelsCarLoop NigelsCarPark NigelsCarDoorOpen NigelsCarDoorClose NigelsFootstep DramaticEndingStart DramaticEndingEnd MusicSurgeon MusicCredits".Split(' '))
            {
                Boot.Set(Boot.Add<AudioFile>(Boot.Child(files, id)), "_clip", AudioClip.Create(id, 48000, 1, 48000, false));
            }
        }

        private static ToastPromptUI ToastPrompt(GameObject holder)
        {
            var prompt = Boot.Add<ToastPromptUI>(Boot.UIChild(holder, "Toast Prompt"));
            var instructions = Boot.Add<ChildGraphicAlphaTweener>(Boot.UIChild(prompt.gameObject, "Instructions"));
            // The instructions tweener's root is its own object.
            instructions.RootGO = instructions.gameObject;
            Boot.Set(prompt, "_toastPromptInstructions", instructions);
            Boot.Set(prompt, "_gradingParent", Boot.UIChild(prompt.gameObject, "Grading"));
            return prompt;
        }

        private static TutorialBlackoutCanvas Blackout(GameObject parent, string name)
        {
            // The CanvasGroup goes on first, so it is there when TutorialBlackoutCanvas is added.
            // Both the tutorial canvas and the tutorial end screen use this helper.
            var blackout = Boot.UIChild(parent, name);
            Boot.Add<CanvasGroup>(blackout);
            return Boot.Add<TutorialBlackoutCanvas>(blackout);
        }

        /// <summary>
        /// The tutorial's course: its instruction slides (one per step, each on its own slide), the canvas they
        /// are shown on with its buttons, and the out of bounds volume with a respawn point per step.
        /// </summary>
        private static void BuildTutorial(GameObject levelObject)
        {
            // The canvas stays inactive while it is filled in and is reactivated once the
            // instruction list is set.
            var canvas = Boot.UIChild(levelObject, "Tutorial Canvas");
            canvas.SetActive(false);
            var blackout = Blackout(canvas, "Blackout");
            var ui = Boot.Add<TutorialUIController>(canvas);
            Boot.Set(ui, "_objectiveText", Boot.Add<UnityEngine.UI.Text>(Boot.UIChild(canvas, "Objective Text")));
            Boot.Set(ui, "_instructionText", Boot.Add<UnityEngine.UI.Text>(Boot.UIChild(canvas, "Instruction Text")));
            foreach (var button in new[] { "_startButton", "_forwardButton", "_backButton" })
            {
                // The object name is the field name without its leading underscore: "_startButton"
                // gives "startButton".
                var buttonObject = Boot.UIChild(canvas, button.Substring(1));
                Boot.Add<Animator>(buttonObject);
                Boot.Set(ui, button, Boot.Add<UnityEngine.UI.Button>(buttonObject));
            }
            ui._infoButton = Boot.Add<UnityEngine.UI.Button>(Boot.UIChild(canvas, "Info Button"));
            ui.ObjectivePanel = Boot.UIChild(canvas, "Objective Panel");
            Boot.Set(ui, "_blackoutCanvas", blackout);
            var instructions = new System.Collections.Generic.List<TutorialInstruction>();
            var steps = (TutorialSteps[])System.Enum.GetValues(typeof(TutorialSteps));
            // The out of bounds trigger sits at y −10, below the floor that Surroundings puts at
            // −0.6.
            var bounds = Boot.Child(levelObject, "Out Of Bounds");   // below the floor: reached by falling off
            bounds.transform.position = new Vector3(0f, -10f, 0f);
            Boot.Add<BoxCollider>(bounds).isTrigger = true;
            var outOfBounds = Boot.Add<TutorialOutOfBoundsTrigger>(bounds);
            Boot.Set(outOfBounds, "_blackoutCanvasGroup", blackout);
            for (int i = 0; i < steps.Length; i++)
            {
                var slide = Boot.UIChild(canvas, "Slide " + steps[i]);
                Boot.Add<SlideUITweener>(slide);
                Boot.Add<Animator>(slide);
                var image = Boot.Add<TutorialImage>(slide);
                Boot.Set(image, "_blackoutCanvas", blackout);
                var beacon = Boot.Child(levelObject, "Beacon " + steps[i]);
                beacon.SetActive(false);
                instructions.Add(new TutorialInstruction
                {
                    Slide = steps[i],
                    ObjectiveTextKey = "tutorialObjective" + steps[i],
                    InstructionTextKey = "tutorialInstruction" + steps[i],
                    TutorialSlide = image,
                    StartingCameraPOV = 90f,
                    BeaconRoot = beacon,
                    NextTutorialStep = steps[System.Math.Min(i + 1, steps.Length - 1)],
                });
                var respawn = Boot.Child(levelObject, "Respawn " + steps[i]);
                // Respawn points are spaced 10 apart along x: step 0 at 0, step 1 at 10, and so
                // on.
                respawn.transform.position = new Vector3(10f * i, 0f, 0f);   // on the floor: nothing makes the bread fall
                // The field name is the step with its first letter lowercased, for example a step
                // named Jumping gives "_jumpingRespawnPosition". GetField returns null for steps
                // with no such field, and the check below skips them.
                var field = typeof(TutorialOutOfBoundsTrigger).GetField("_" + char.ToLowerInvariant(steps[i].ToString()[0]) + steps[i].ToString().Substring(1) + "RespawnPosition",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (field != null)
                {
                    field.SetValue(outOfBounds, respawn.transform);
                }
            }
            // The list is handed over only after the loop, so it holds one instruction for each
            // step in enum order.
            Boot.Set(ui, "_tutortialInstruction", instructions);
            canvas.SetActive(true);
        }

        /// <summary>
        /// The goal plate the toast is presented on, a trigger a little way off from where the bread starts.
        /// </summary>
        private static void Plate(GameObject levelObject)
        {
            // The plate is 8 units along z from the origin, with a trigger box so the bread can
            // reach it without being stopped.
            var plateObject = Boot.Child(levelObject, "Goal Plate");
            plateObject.transform.position = new Vector3(0f, 0f, 8f);
            Boot.Add<BoxCollider>(plateObject).isTrigger = true;
            var plate = Boot.Add<GoalPlate>(plateObject);
            var victory = Boot.Child(plateObject, "Victory Particles");
            // The victory particles start inactive and are handed to the plate.
            victory.SetActive(false);
            Boot.Set(plate, "_victoryParticle", victory);
        }

        private static CircuitTimeUI TimeDisplay(GameObject parent, string name)
        {
            // Each time display gets a text label and a sliding CrackerCounterAnimator from the
            // helpers below.
            var display = Boot.Add<CircuitTimeUI>(Boot.UIChild(parent, name));
            Boot.Set(display, "_text", Label(display.gameObject, "Text"));
            Boot.Set(display, "_animator", Animator(display.gameObject));
            return display;
        }

        private static CrackerCounterAnimator Animator(GameObject target)
        {
            // Adds the animator and a SlideUITweener to the same object, then hands the tweener to
            // the animator.
            var animator = Boot.Add<CrackerCounterAnimator>(target);
            Boot.Set(animator, "_tweener", Boot.Add<SlideUITweener>(target));
            return animator;
        }

        /// <summary>
        /// The race course: a spline whose control points each hold a checkpoint (plates, lights and particles),
        /// the last one a pillar that holds the bread up and the plate that bursts into fireworks.
        /// </summary>
        private static void BuildCircuit(GameObject levelObject)
        {
            // The spline and its checkpoint list sit on the "Course" object, and each control
            // point is a child of it.
            var course = Boot.Child(levelObject, "Course");
            var list = Boot.Add<CheckpointList>(course);
            list._courseSpline = Boot.Add<CurvySpline>(course);
            var flash = Boot.Prefab<ParticleSystem>("Checkpoint Flash");
            for (int i = 0; i < 4; i++)
            {
                var point = Boot.Child(course, "Control Point " + i);
                // The points zigzag: (0, 0, 5), (10, 0, 15), (20, 0, 5), (30, 0, 15).
                point.transform.position = new Vector3(10f * i, 0f, 5f + 10f * (i % 2));   // the first ahead of the bread
                Boot.Add<CurvySplineSegment>(point);
                var checkpointObject = Boot.Child(point, "Checkpoint");
                Boot.Add<BoxCollider>(checkpointObject).isTrigger = true;
                var plate = Boot.Add<CheckpointPlate>(Boot.Child(checkpointObject, "Plate"));
                Boot.Set(plate, "_animator", Boot.Add<Animator>(plate.gameObject));
                // The first three points get ordinary checkpoints. Only the fourth, i = 3, gets
                // the last checkpoint with the pillar and the exploding plate.
                if (i < 3)
                {
                    var checkpoint = Boot.Add<CheckpointMarkup>(checkpointObject);
                    checkpoint.Plate = plate;
                    // All three ordinary checkpoints share the one "Checkpoint Flash" prefab.
                    checkpoint.ActivateCheckpointPrefab = flash;
                    checkpoint.ActiveParticles = Boot.Add<ParticleSystem>(Boot.Child(checkpointObject, "Active Particles"));
                    checkpoint.NextCheckpoint = Boot.Add<ParticleSystem>(Boot.Child(checkpointObject, "Next Particles"));
                    checkpoint.ShadowPlate = Boot.Add<MeshRenderer>(Boot.Child(checkpointObject, "Shadow Plate"));
                    checkpoint.Lights = new[] { Boot.Add<Light>(Boot.Child(checkpointObject, "Light")) };
                }
                else
                {
                    var last = Boot.Add<LastCheckpointMarkup>(checkpointObject);
                    last.Plate = plate;
                    last.PillarAnimator = Boot.Add<Animator>(Boot.Child(checkpointObject, "Pillar"));
                    last.HoldTransform = Boot.Child(last.PillarAnimator.gameObject, "Hold").transform;
                    last.SmokeParticlePrefab = Boot.Prefab<ParticleSystem>("Smoke");
                    Boot.Set(last, "_pitchCorrectionCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
                    last.Exploder = Boot.Add<GoalExplosionStart>(Boot.Child(checkpointObject, "Exploder"));
                    var plateObject = Boot.Child(last.Exploder.gameObject, "Plate Splosion");
                    var splosion = Boot.Add<ZenriVik.PlateSplosion>(plateObject);
                    // Seven entries, with grades cast from 0 to 6. Each has the same linear shake
                    // curve and an explosive force of 10.
                    splosion.plateMag = new PlateMag[7];
                    for (int grade = 0; grade < splosion.plateMag.Length; grade++)
                    {
                        splosion.plateMag[grade] = new PlateMag { eGrade = (EGrades)grade, plateShakeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f), explosiveForce = 10f };
                    }
                    var fragments = Boot.Child(plateObject, "Fragments");
                    // The one fragment's Rigidbody has gravity off.
                    Boot.Add<Rigidbody>(Boot.Child(fragments, "Fragment")).useGravity = false;
                    Boot.Set(splosion, "_fragmentsContainer", fragments);
                    Boot.Set(splosion, "_stopOnSmash", Boot.Child(plateObject, "Stop On Smash"));
                    Boot.Set(splosion, "_wpObj", Boot.Add<MeshCollider>(Boot.Child(plateObject, "Whole Plate")));
                    Boot.Set(splosion, "_glowLight", Boot.Add<Light>(Boot.Child(plateObject, "Glow")));
                    Boot.Set(last.Exploder, "ps", splosion);
                }
            }
        }

        private static RampageScoreDrop ScoreDrop(string name)
        {
            var drop = Boot.Prefab<RampageScoreDrop>(name);
            // The text mesh and the Rigidbody go on the prefab's own object.
            Boot.Set(drop, "_textMesh", Boot.Add<TextMeshUnlocalized>(drop.gameObject));
            Boot.Set(drop, "m_rigidbody", Boot.Add<Rigidbody>(drop.gameObject));
            return drop;
        }

        /// <summary>
        /// A score shown in spinning digits over a backdrop.
        /// </summary>
        private static RampageMultiplyUI MultiplyDisplay(GameObject parent, string name)
        {
            var display = Boot.UIChild(parent, name);
            var ui = Boot.Add<RampageMultiplyUI>(display);
            ui.Backdrop = Boot.Add<UnityEngine.UI.Image>(Boot.UIChild(display, "Backdrop"));
            var digits = Boot.UIChild(display, "Digits");
            Boot.Set(ui, "_layoutGroup", Boot.Add<UnityEngine.UI.HorizontalLayoutGroup>(digits));
            // Nine digit slots. Each has a Base RectTransform carrying a front label and a drop
            // shadow label.
            for (int i = 0; i < 9; i++)
            {
                var digitObject = Boot.UIChild(digits, "Digit " + i);
                var digit = Boot.Add<RampageMultiplierDigit>(digitObject);
                Boot.Set(digit, "_layoutElement", Boot.Add<UnityEngine.UI.LayoutElement>(digitObject));
                digit.Base = Boot.UIChild(digitObject, "Base").GetComponent<RectTransform>();
                digit.FrontText = Label(digit.Base.gameObject, "Front");
                digit.DropShadowText = Label(digit.Base.gameObject, "Drop Shadow");
            }
            return ui;
        }

        private static UITextUnlocalized Label(GameObject parent, string name)
        {
            var label = Boot.UIChild(parent, name);
            // Text is added before UITextUnlocalized, so the Text component already exists when
            // the unlocalized wrapper is added.
            Boot.Add<UnityEngine.UI.Text>(label);
            return Boot.Add<UITextUnlocalized>(label);
        }

        /// <summary>
        /// Ten props to smash, each with the smashed pieces it turns into (kept inactive until then).
        /// </summary>
        private static void BuildDemolish(GameObject levelObject)
        {
            var props = Boot.Child(levelObject, "Smashables");
            for (int i = 0; i < 10; i++)
            {
                // Ten props at x = 1.5i − 7, that is −7 to 6.5 in steps of 1.5, at y 0.5 and z 4.
                var prop = Boot.Child(props, "Prop " + i);
                prop.transform.position = new Vector3(1.5f * i - 7f, 0.5f, 4f);
                Boot.Add<Rigidbody>(prop);
                Boot.Add<BoxCollider>(prop);
                var smashable = Boot.Add<Smashable>(prop);
                // The threshold is 5, and the smash point is the prop's own transform.
                smashable.smashThreshold = 5f;
                smashable.smashPoint = prop.transform;
                Boot.Set(smashable, "_maSoundFile", "CarCrash");
                // The smashed pieces are a sibling of the prop under "Smashables", not a child.
                // They stay inactive and serve as the prop's smashedPrefab.
                var pieces = Boot.Child(props, "Prop " + i + " Smashed");
                pieces.SetActive(false);
                Boot.Add<Rigidbody>(Boot.Child(pieces, "Piece"));
                smashable.smashedPrefab = pieces.transform;
            }
        }

        /// <summary>
        /// The cracker bread's integrity on its root body, and five cheese slices lying about to be stuck to it.
        /// </summary>
        private static void BuildCheeseHunt(GameObject levelObject, Level level)
        {
            // The cracker components go on the bread's root Rigidbody object. An existing
            // BreadBody there is reused rather than duplicated.
            var root = level.Bread.rootRb.gameObject;
            var body = root.GetComponent<BreadBody>() ?? Boot.Add<BreadBody>(root);
            body.Controller = level.Bread;
            Boot.Add<CrackerbreadDamage>(root);
            var cheese = Boot.Child(levelObject, "Cheese");
            for (int i = 0; i < 5; i++)
            {
                var slice = Boot.Child(cheese, "Cheese Slice " + i);
                // Five slices at x = 2i − 4, that is −4, −2, 0, 2 and 4, at y 0.5 and z 3.
                slice.transform.position = new Vector3(2f * i - 4f, 0.5f, 3f);
                Boot.Add<Rigidbody>(slice);
                Boot.Add<BoxCollider>(slice);
                Boot.Add<StickyCheeseSlice>(slice);
            }
        }
    }

    /// <summary>
    /// The engine's part of an animation clip's events: as the clip plays (in game time, or real time for a UI animator's)
    /// each event, at its time, sends its function to the components of the animated object, as the engine's animator does.
    /// The clip of a named state plays each time the animator enters that state; else the object's one clip plays from its start.
    /// </summary>
    public class ClipEvents : MonoBehaviour
    {
        /// <summary>
        /// Pairs of time in seconds and message name. They must be in ascending time order, because
        /// Update stops at the first event not yet due.
        /// </summary>
        public (float Time, string Function)[] Events;

        /// <summary>
        /// When State is null, events play once from the component's first Update. When it is set,
        /// the Animator is read each frame without a null check, so the object must have one.
        /// </summary>
        public string State;

        /// <summary>
        /// When true, time advances by unscaled delta time, so events keep firing while
        /// Time.timeScale is 0.
        /// </summary>
        public bool UnscaledTime;

        /// <summary>
        /// Seconds since the clip started, or since State was last entered.
        /// </summary>
        private float _time;
        /// <summary>
        /// Index of the next event still to send. Events before it have already been sent.
        /// </summary>
        private int _next;
        /// <summary>
        /// Whether the animator was in State last frame. This lets a fresh entry be told apart from
        /// staying in the state.
        /// </summary>
        private bool _inState;

        private void Update()
        {
            // A clip skipped (the animator's "Skip" taken) leaves its state: its later events don't play.
            var animator = GetComponent<Animator>();
            // Once "Skip" is seen, the component disables itself for good, so later entries into
            // State don't replay any events.
            if (animator != null && animator.GetBool("Skip"))
            {
                enabled = false;
                return;
            }
            if (State != null)
            {
                var inState = animator.GetCurrentAnimatorStateInfo(0).IsName(State);
                // Only on entry, when the state was off last frame and is on now, do time and
                // index reset, so the clip's events play again each time the state is entered.
                if (inState && !_inState)
                {
                    _time = 0f;
                    _next = 0;
                }
                _inState = inState;
                if (!inState)
                {
                    // Outside State, time doesn't advance, so no events fire while the animator is
                    // elsewhere.
                    return;
                }
            }
            _time += UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            // Fires every event due by now in one frame. A long frame can send several, and events
            // with equal times all go out together in listed order.
            while (_next < Events.Length && Events[_next].Time <= _time)
            {
                // The post-increment moves past the event before its message is sent. SendMessage
                // with default options logs an error when no component on the object has that
                // method.
                gameObject.SendMessage(Events[_next++].Function);
            }
        }
    }
}
