/*
 * Tests the game core by building real objects and stepping the frame loop. They cover signals
 * sent through LTGame to the current GameLogic state, the generic state machine, the signal hub,
 * registered services, singletons, the scheduler, level grading, and the GameObject and Transform
 * extension methods. These parts keep global state in EngineLoop, Singleton, Game.Context and
 * GameServices, so every test starts and ends with a reset. Tests that create their own singletons
 * or services also clear or unregister them before returning. Timed checks count EngineLoop steps,
 * and the document's assertions show each step is 1/60 of a second.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Engine.Messaging;
using Engine.Systems.FSM;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;
using ZenriVik;

/// <summary>
/// xUnit creates a new instance for each test and disposes it afterwards, so the reset and the
/// clearing run both before and after every test.
/// </summary>
public class CoreGameTests : IDisposable
{
	public CoreGameTests()
	{
		EngineLoop.Reset();
		ClearGameStatics();
	}

	/// <summary>
	/// Cleans up a second time after the test, so the next test starts without any LTGame, contexts
	/// or engine state this test made.
	/// </summary>
	public void Dispose()
	{
		EngineLoop.Reset();
		ClearGameStatics();
	}

	// LTGame.Awake registers itself and its contexts in statics; a test that builds an LTGame
	// starts and ends without them.
	private static void ClearGameStatics()
	{
		Singleton.Clear<LTGame>();
		RemoveContext<ZenriVik.Contexts.InGameContext>();
		RemoveContext<ZenriVik.Contexts.MainMenuContext>();
		RemoveContext<ZenriVik.Contexts.LevelSelectScreenContext>();
	}

	/// <summary>
	/// Looks the context up by type and removes it only when one is registered; when there is none,
	/// Get is expected to return null.
	/// </summary>
	private static void RemoveContext<T>() where T : Context
	{
		T context = Game.Context.Get<T>();
		if (context != null)
		{
			Game.Context.Remove(context);
		}
	}

	/// <summary>
	/// PingSignal has handlers in the states below, while OtherSignal has none; OtherSignal checks
	/// that signals of another type are not delivered.
	/// </summary>
	public class PingSignal : IStateSignal { }
	public class OtherSignal : IStateSignal { }

	#region Signals and the game's state machine

	public class RecordingGameState : GameState
	{
		/// <summary>
		/// Records the signals in the order they arrive, so a test can compare the exact signal
		/// instances.
		/// </summary>
		public readonly List<IStateSignal> Received = new List<IStateSignal>();

		/// <summary>
		/// The handler is added in OnInit, which the state machine test shows runs once per state
		/// when the machine is first run.
		/// </summary>
		protected override void OnInit()
		{
			AddSignalHandler<PingSignal>(signal => Received.Add(signal));
		}
	}

	// An LTGame, then a GameLogic whose every state slot holds a state: BlankState everywhere,
	// a RecordingGameState in GamePlay and in MainMenu.
	private static GameLogic BuildGameLogic(out RecordingGameState play, out RecordingGameState menu)
	{
		GameObject root = new GameObject("LTGame");
		LTGame game = root.AddComponent<LTGame>();

		GameObject logicObject = new GameObject("GameLogic");
		// The object is inactive while components are added, so Unity holds back their Awake until
		// the object is activated below, when every state slot is already filled.
		logicObject.SetActive(false);
		GameLogic logic = logicObject.AddComponent<GameLogic>();
		game.GameLogic = logic;

		BlankState blank = logicObject.AddComponent<BlankState>();
		// Puts the one BlankState into each public instance field whose type is exactly GameState,
		// so no slot stays null; a field typed as a subclass would not match.
		foreach (FieldInfo field in typeof(GameLogic).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.FieldType == typeof(GameState))
			{
				field.SetValue(logic, blank);
			}
		}
		// Two separate RecordingGameState components then replace the GamePlay and MainMenu slots,
		// so each test can tell which state received a signal.
		play = logicObject.AddComponent<RecordingGameState>();
		menu = logicObject.AddComponent<RecordingGameState>();
		logic.GamePlayState = play;
		logic.MainMenuState = menu;

		logicObject.SetActive(true);
		// Run initialises the states; each test then chooses the current state with Goto.
		logic.StateMachine.Run();
		return logic;
	}

	[Fact]
	public void ASignalBroadcastByLTGameReachesTheHandlerOfTheCurrentGameStateOnly()
	{
		RecordingGameState play, menu;
		GameLogic logic = BuildGameLogic(out play, out menu);
		logic.StateMachine.Goto(GameLogic.States.GamePlay);

		PingSignal ping = new PingSignal();
		// The static broadcast reaches the handler through the registered LTGame and its
		// GameLogic, and only the current state's handlers see it.
		LTGame.Broadcast(ping);
		// No state handles OtherSignal, so this broadcast must leave both lists unchanged.
		LTGame.Broadcast(new OtherSignal());

		Assert.Equal(new IStateSignal[] { ping }, play.Received);
		Assert.Empty(menu.Received);

		// After the switch, only menu receives the ping, and play stays at its single entry.
		logic.StateMachine.Goto(GameLogic.States.MainMenu);
		LTGame.Broadcast(new PingSignal());

		Assert.Single(play.Received);
		Assert.Single(menu.Received);

		// Once the GameLogic object is destroyed, a broadcast reaches no state: it must not throw,
		// and menu stays at one signal.
		UnityEngine.Object.DestroyImmediate(logic.gameObject);
		LTGame.Broadcast(new PingSignal());
		Assert.Single(menu.Received);
	}

	[Fact]
	public void ANamedTransitionOfGameLogicsTableMovesItsStateMachineFromTheStatesItIsDefinedFor()
	{
		RecordingGameState play, menu;
		GameLogic logic = BuildGameLogic(out play, out menu);

		logic.StateMachine.Goto(GameLogic.States.LevelIntro);
		// LevelIntro goes through "Play" to GamePlay, and the state object must be the exact
		// RecordingGameState placed in that slot.
		Assert.True(logic.StateMachine.AttemptTransition("Play"));
		Assert.Equal(GameLogic.States.GamePlay, logic.StateMachine.CurrentState);
		Assert.Same(play, logic.StateMachine.CurrentStateObject);

		// "End" has no transition defined from GamePlay, so AttemptTransition returns false and
		// the state does not change.
		Assert.False(logic.StateMachine.AttemptTransition("End"));
		Assert.Equal(GameLogic.States.GamePlay, logic.StateMachine.CurrentState);

		logic.StateMachine.Goto(GameLogic.States.CircuitModePlay);
		// "end", as written, is defined from CircuitModePlay and leads to CircuitModeEnd.
		Assert.True(logic.StateMachine.AttemptTransition("end"));
		Assert.Equal(GameLogic.States.CircuitModeEnd, logic.StateMachine.CurrentState);
	}

	#endregion

	#region State machines

	public enum Steps { First, Second }

	/// <summary>
	/// Counts each lifecycle callback and keeps received pings, so a test can check how many times
	/// the machine called each one; ThrowOnExecute makes OnExecute fail.
	/// </summary>
	public class CountingState : State<Steps>
	{
		public int Inits, Enters, Exits, Executes;
		public readonly List<ISignal> Signals = new List<ISignal>();
		public bool ThrowOnExecute;

		protected override void OnInit()
		{
			Inits++;
			AddSignalHandler<PingSignal>(Signals.Add);
		}

		protected override void OnEnter() { Enters++; }
		protected override void OnExit() { Exits++; }

		protected override void OnExecute()
		{
			Executes++;
			if (ThrowOnExecute)
			{
				throw new InvalidOperationException("execute");
			}
		}
	}

	[Fact]
	public void AStateMachineEntersAndExitsOnGotoAndReentersTheCurrentStateOnlyWhenForced()
	{
		BasicStateMachine<Steps> machine = new BasicStateMachine<Steps>();
		CountingState first = new CountingState();
		CountingState second = new CountingState();
		machine.AddState(Steps.First, first);
		machine.AddState(Steps.Second, second);
		Assert.Same(machine, first.StateMachine);

		// Run is called twice, but each state's OnInit runs only once.
		machine.Run();
		machine.Run();
		Assert.Equal(1, first.Inits);
		Assert.Equal(1, second.Inits);

		// The first Goto enters even the default key.
		machine.Goto(Steps.First);
		Assert.Equal(1, first.Enters);

		// A Goto to the current key without force does nothing; with force: true the state exits
		// and enters again, giving Enters 2 and Exits 1.
		machine.Goto(Steps.First);
		Assert.Equal(1, first.Enters);
		machine.Goto(Steps.First, force: true);
		Assert.Equal(2, first.Enters);
		Assert.Equal(1, first.Exits);

		// A state can move its own machine: First exits (Exits becomes 2), Second enters, and only
		// Second reports IsRunning.
		first.GotoState(Steps.Second);
		Assert.Equal(2, first.Exits);
		Assert.Equal(1, second.Enters);
		Assert.True(second.IsRunning);
		Assert.False(first.IsRunning);

		// Update calls OnExecute on the current state only.
		machine.Update();
		Assert.Equal(1, second.Executes);
		Assert.Equal(0, first.Executes);

		// An exception from OnExecute does not escape Update: the call returns normally and the
		// count still reaches 2.
		second.ThrowOnExecute = true;
		machine.Update();
		Assert.Equal(2, second.Executes);

		PingSignal ping = new PingSignal();
		// Signals go only to the current state, and only to its handlers for that signal's type.
		machine.SendSignal(ping);
		machine.SendSignal(new OtherSignal());
		Assert.Equal(new ISignal[] { ping }, second.Signals);
		Assert.Empty(first.Signals);
	}

	#endregion

	#region Signal handling

	[Fact]
	public void SignalHandlingRunsFilteredListenersThenTheListenersOfTheBroadcastType()
	{
		SignalHandling signals = new SignalHandling();
		List<string> calls = new List<string>();
		object allHandle, filteredHandle;

		// Listeners are added in this order: three typed listeners (the middle one throws), then
		// one for all signals, then one filtered to OtherSignal.
		signals.ListenForSignal<PingSignal>(s => calls.Add("typed"));
		signals.ListenForSignal<PingSignal>(s => { throw new InvalidOperationException("listener"); });
		signals.ListenForSignal<PingSignal>(s => calls.Add("typed after failure"));
		signals.ListenForSignals(s => calls.Add("all"), out allHandle);
		signals.ListenForSignals(s => s is OtherSignal, s => calls.Add("filtered"), out filteredHandle);

		signals.Broadcast(new PingSignal());
		// The all-signals listener runs before the typed ones, and the throwing listener stops
		// neither the listener after it nor Broadcast itself.
		Assert.Equal(new[] { "all", "typed", "typed after failure" }, calls);

		calls.Clear();
		signals.Broadcast(new OtherSignal());
		// No typed listener exists for OtherSignal, but the filter lets it through, so the calls
		// are "all" then "filtered".
		Assert.Equal(new[] { "all", "filtered" }, calls);

		// Typed listeners are found by the type the broadcast is made with.
		calls.Clear();
		// The filter rejects a PingSignal, so only the all-signals listener answers here.
		signals.Broadcast<ISignal>(new PingSignal());
		Assert.Equal(new[] { "all" }, calls);

		calls.Clear();
		// The handles from ListenForSignals remove those listeners. A typed listener is removed by
		// passing the same delegate instance, so removable never runs and only the two remaining
		// typed listeners answer the ping.
		signals.StopListeningForSignals(allHandle);
		signals.StopListeningForSignals(filteredHandle);
		Action<PingSignal> removable = s => calls.Add("removable");
		signals.ListenForSignal(removable);
		signals.UnListenForSignal(removable);
		signals.Broadcast(new OtherSignal());
		signals.Broadcast(new PingSignal());
		Assert.Equal(new[] { "typed", "typed after failure" }, calls);
	}

	#endregion

	#region Services

	public interface ICountingService : IGameService
	{
		int Updates { get; }
	}

	/// <summary>
	/// Registered only under ICountingService; UpdateService counts how many times it is called.
	/// </summary>
	public class CountingService : ICountingService, IUpdatableService
	{
		public int Updates { get; private set; }

		public void UpdateService()
		{
			Updates++;
		}
	}

	[Fact]
	public void AServiceRegisteredInGameServicesIsFoundByItsInterfaceAndUpdatedEachFrameByTheGame()
	{
		// The booted game updates the registered services once a frame (LTGame.Update -> Game.Update -> ServiceProviders).
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N")));
		// Boot and one step bring the game up before the service is added, so Updates is still 0
		// when it is registered.
		Host.Boot.Start();
		EngineLoop.Step();
		CountingService service = new CountingService();
		GameServices.Register<ICountingService>(service);
		try
		{
			Assert.Same(service, GameServices.Get<ICountingService>());
			Assert.True(GameServices.Has<ICountingService>());
			// Lookup goes by the registered type, so asking for the concrete class finds nothing.
			Assert.Null(GameServices.Get<CountingService>());

			int seen = 0;
			// TryExecute runs the action immediately on the found service and returns true: 0 + 1
			// = 1.
			Assert.True(GameServices.TryExecute<ICountingService>(s => seen = s.Updates + 1));
			Assert.Equal(1, seen);

			// Two frames give two UpdateService calls.
			EngineLoop.Step(2);
			Assert.Equal(2, service.Updates);
		}
		finally
		{
			// Unregistering in finally keeps a failed assertion from leaving the service in the
			// global registry for later tests.
			GameServices.UnRegister<ICountingService>(service);
		}

		Assert.False(GameServices.Has<ICountingService>());
		// Once unregistered, the service is no longer updated by a frame.
		EngineLoop.Step();
		Assert.Equal(2, service.Updates);
	}

	#endregion

	#region Singleton and Scheduler

	public class Unique { }

	[Fact]
	public void ASingletonIsSetOnceFoundByTypeAndClearedAgain()
	{
		Unique unique = new Unique();
		Assert.Null(Singleton.Get<Unique>());
		// Set returns the instance it stores.
		Assert.Same(unique, Singleton.Set(unique));
		Assert.Same(unique, Singleton.Get<Unique>());
		// Add throws when the type already has an instance, and Assert.Throws requires exactly
		// System.Exception, not a subclass.
		Assert.Throws<Exception>(() => Singleton.Add(new Unique()));

		Singleton.Clear<Unique>();
		Assert.Null(Singleton.Get<Unique>());
		// After Clear, Add works again for the same type.
		Singleton.Add(unique);
		Assert.Same(unique, Singleton.Get<Unique>());
		Singleton.Clear<Unique>();
	}

	[Fact]
	public void TheSchedulerIsOneComponentOnItsOwnKeptObjectAndRunsAnActionAfterItsDelay()
	{
		// Clearing first makes Instance below build a new scheduler instead of reusing one from an
		// earlier test.
		Singleton.Clear<Scheduler>();
		// The first access to Instance creates the object and the component; later accesses return
		// that same component.
		Scheduler scheduler = Scheduler.Instance;
		Assert.Same(scheduler, Scheduler.Instance);
		Assert.Equal("_SINGLETON: Scheduler", scheduler.gameObject.name);
		Assert.NotNull(scheduler.GetComponent<DontDestroyOnLoad>());

		int runs = 0;
		// At 1/60 s a step, 20 steps are about 0.33 s, short of 0.5 s. Another 20 reach about 0.67
		// s, so the action has run once, and 60 more steps show it does not repeat.
		Scheduler.Schedule(() => runs++, 0.5f);
		EngineLoop.Step(20);
		Assert.Equal(0, runs);
		EngineLoop.Step(20);
		Assert.Equal(1, runs);
		EngineLoop.Step(60);
		Assert.Equal(1, runs);

		Singleton.Clear<Scheduler>();
	}

	[Fact]
	public void SchedulerDoForReportsRisingProgressEndingAtOneThenCompletes()
	{
		Singleton.Clear<Scheduler>();
		List<float> progress = new List<float>();
		int completions = 0;
		// After 5 steps (about 0.08 s), DoFor has reported 0 first and not completed. After 35
		// steps (about 0.58 s, past 0.25 s), it has completed once, its last report is exactly 1,
		// and each value is at least the one before.
		Scheduler.DoFor(0.25f, p => progress.Add(p), () => completions++);

		EngineLoop.Step(5);
		Assert.Equal(0, completions);
		Assert.Equal(0f, progress[0]);

		EngineLoop.Step(30);
		Assert.Equal(1, completions);
		Assert.Equal(1f, progress[progress.Count - 1]);
		for (int i = 1; i < progress.Count; i++)
		{
			Assert.True(progress[i] >= progress[i - 1]);
		}

		Singleton.Clear<Scheduler>();
	}

	#endregion

	#region Grades

	[Fact]
	public void AGradeFoundByItsPlaceInTheScoreTableIsTheGradeWhoseScoreIsBeatenAndBetterGradesCompareLower()
	{
		DemolishLevelAsset level = ScriptableObject.CreateInstance<DemolishLevelAsset>();
		// Score thresholds per grade, from 1000 for A++ down to 0 for F.
		level.Scoring = new GradeScores { APlusPlus = 1000, A = 800, B = 600, C = 400, D = 200, E = 100, F = 0 };

		// GradeScore gives the best grade whose threshold the score passes: 650 passes B at 600
		// but not A at 800, 150 gives E, and anything below E's 100, negatives included, is F.
		Assert.Equal(EGrades.APlusPlus, level.GradeScore(1500));
		Assert.Equal(EGrades.B, level.GradeScore(650));
		Assert.Equal(EGrades.E, level.GradeScore(150));
		Assert.Equal(EGrades.F, level.GradeScore(50));
		Assert.Equal(EGrades.F, level.GradeScore(-10));

		// Each score beats its own grade but not grade - 1, the next better grade, because better
		// grades have lower enum values. For example, 250 grades D and does not beat C at 400.
		foreach (float score in new float[] { 1500, 900, 650, 450, 250 })
		{
			EGrades grade = level.GradeScore(score);
			Assert.True(level.BeatScoreForGrade((long)score, grade));
			if (grade != EGrades.APlusPlus)
			{
				Assert.False(level.BeatScoreForGrade((long)score, grade - 1));
			}
		}

		// CompareGrades is negative when its first grade is the better one; the grades here come
		// from LTScore's table, where 1200 must grade above 900.
		Assert.True(Grades.CompareGrades(LTScore.GetGradeFromScore(1200), LTScore.GetGradeFromScore(900)) < 0);
		Assert.True(Grades.IsFail(level.GradeScore(-10)));
		Assert.Equal("A++", Grades.GetRatingStringRepresentation(EGrades.APlusPlus));
		Assert.Equal("E", Grades.GetRatingStringRepresentation(EGrades.E));
	}

	#endregion

	#region Extensions

	[Fact]
	public void EnsureComponentKeepsASetReferenceAndOtherwiseFindsOrAddsTheComponent()
	{
		GameObject go = new GameObject("holder");
		BoxCollider existing = go.AddComponent<BoxCollider>();

		BoxCollider found = null;
		// A null reference is filled with the component already on the object, and the ref
		// variable itself is updated.
		Assert.Same(existing, go.EnsureComponent(ref found));
		Assert.Same(existing, found);

		Rigidbody body = null;
		// With no Rigidbody present, EnsureComponent adds one, and that is the component
		// GetComponent then finds.
		Rigidbody added = go.EnsureComponent(ref body);
		Assert.NotNull(added);
		Assert.Same(added, go.GetComponent<Rigidbody>());

		GameObject other = new GameObject("other");
		Rigidbody kept = other.AddComponent<Rigidbody>();
		Rigidbody reference = kept;
		// A reference that is already set is returned as it is, even though it belongs to another
		// object.
		Assert.Same(kept, go.EnsureComponent(ref reference));
	}

	[Fact]
	public void EnumerateChildrenVisitsDirectChildrenOrAllDescendantsAndWithChildrenAlsoTheRoot()
	{
		GameObject root = new GameObject("root");
		GameObject child = new GameObject("child");
		GameObject grandchild = new GameObject("grandchild");
		child.transform.SetParent(root.transform);
		grandchild.transform.SetParent(child.transform);

		List<string> names = new List<string>();
		// Without the flag, only direct children are visited. With true, the walk goes depth first
		// into grandchildren, and EnumerateWithChildren visits the root before them.
		root.EnumerateChildren(go => names.Add(go.name));
		Assert.Equal(new[] { "child" }, names);

		names.Clear();
		root.transform.EnumerateChildren(go => names.Add(go.name), true);
		Assert.Equal(new[] { "child", "grandchild" }, names);

		names.Clear();
		root.EnumerateWithChildren(go => names.Add(go.name));
		Assert.Equal(new[] { "root", "child", "grandchild" }, names);

		// LongName joins names from the root down with "/"; GetChild finds a grandchild only when
		// told to search deeper.
		Assert.Equal("root/child/grandchild", grandchild.LongName());
		Assert.Same(grandchild, root.GetChild("grandchild", true));
		Assert.Null(root.GetChild("grandchild", false));
	}

	[Fact]
	public void ParentToKeepsTheWorldPlaceUnlessToldToSitAtTheParentsOrigin()
	{
		GameObject parent = new GameObject("parent");
		parent.transform.position = new Vector3(10, 0, 0);
		GameObject kept = new GameObject("kept");
		kept.transform.position = new Vector3(1, 2, 3);
		GameObject reset = new GameObject("reset");
		reset.transform.position = new Vector3(1, 2, 3);

		// kept keeps its world position (1,2,3), while reset, given true, moves to the parent's
		// origin (10,0,0).
		kept.ParentTo(parent);
		reset.ParentTo(parent.transform, true);

		Assert.Same(parent.transform, kept.transform.parent);
		Assert.Equal(new Vector3(1, 2, 3), kept.transform.position);
		Assert.Same(parent.transform, reset.transform.parent);
		Assert.Equal(new Vector3(10, 0, 0), reset.transform.position);
	}

	[Fact]
	public void AlignPositionByChildMovesTheRootSoThatTheChildLandsOnThePose()
	{
		GameObject root = new GameObject("root");
		GameObject child = new GameObject("child");
		child.transform.SetParent(root.transform);
		child.transform.localPosition = new Vector3(0, 0, 2);
		child.transform.localRotation = Quaternion.Euler(0, 90, 0);

		Vector3 target = new Vector3(5, 1, -3);
		Quaternion rotation = Quaternion.Euler(0, 45, 0);
		// For the child to land on the target with the target rotation, the root must turn 45 - 90
		// = -45 degrees about y. It then sits at the target minus the rotated child offset
		// (0,0,2), about (6.41, 1, -4.41).
		root.transform.AlignPositionByChild(child.transform, target, rotation);

		Assert.True((child.transform.position - target).magnitude < 1e-4f);
		Assert.True(Quaternion.Angle(child.transform.rotation, rotation) < 0.01f);
	}

	[Fact]
	public void ClampKeepsAnIntWithinItsBounds()
	{
		// Values below the lower bound give the lower bound, values above give the upper bound,
		// and values in range pass through unchanged.
		Assert.Equal(1, MathExtensions.Clamp(-4, 1, 5));
		Assert.Equal(3, MathExtensions.Clamp(3, 1, 5));
		Assert.Equal(5, MathExtensions.Clamp(9, 1, 5));
	}

	#endregion
}
