/*
 * Drives the input system through whole frames. Each test points PERSISTENT_DATA_PATH at a
 * temporary folder, resets EngineLoop, adds an InputService and steps once, then feeds keys
 * through InputFeed and checks what contexts report. Contexts are built with a device provider and
 * a criteria callback, and the tests expect devices and gestures to reach a context only while
 * that callback returns true. The binding tests reuse one data path across two restarts, so what
 * PlayerPrefs saved in the first is read back in the second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Input;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

public class InputTests
{
    /// <summary>
    /// Without a given path, each restart gets a fresh folder named with a new GUID, so preferences
    /// saved by other tests are not seen.
    /// </summary>
    private static void Restart(string dataPath = null)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH",
            dataPath ?? Path.Combine(Path.GetTempPath(), "input-tests-" + Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        new GameObject("Input").AddComponent<InputService>();
        // The first step lets the InputService start before any input is fed.
        EngineLoop.Step();
    }

    [Fact]
    public void AKeyPressSampledByTheKeyboardReachesTheContextsGestureHandler()
    {
        Restart();
        var context = new MainMenuInputContext(new InputDeviceProvider(), () => true);
        context.Initialise();
        var seen = new List<InputGesture>();
        context.ListenForGesture(MainMenuInputContext.Gestures.SelectDown, (gesture, name) =>
        {
            Assert.Equal(MainMenuInputContext.Gestures.SelectDown, name);
            seen.Add(gesture);
        });

        // A key pressed in one frame yields a single ButtonPressGesture for that exact keyboard
        // key. Holding it three more frames adds none; only a release and a new press yield the
        // second.
        InputFeed.Press(KeyCode.DownArrow);
        EngineLoop.Step();
        var press = Assert.IsType<ButtonPressGesture>(Assert.Single(seen));
        Assert.Same(InputDevices.Keyboard.Key(KeyCode.DownArrow), press.Button);

        EngineLoop.Step(3);
        Assert.Single(seen);

        InputFeed.Release(KeyCode.DownArrow);
        EngineLoop.Step();
        InputFeed.Press(KeyCode.DownArrow);
        EngineLoop.Step();
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void TheUsersContextsReachTheRealKeyboardThroughTheInputInterface()
    {
        Restart();
        var user = new GameObject("User").AddComponent<Engine.Core.User>();
        user.Input.Provider = new InputDeviceProvider();
        // The context is built with a touch provider, yet once declared on a user whose provider
        // is the device provider, it is expected to hand out the real keyboard.
        var declared = new MainMenuInputContext(new TouchInputProvider(), () => true);
        user.Input.DeclareContext(declared);
        var menu = new GameObject("Menu").AddComponent<UserInputInterface>();
        EngineLoop.Step();

        var context = menu.Context<MainMenuInputContext>();
        Assert.Same(declared, context);
        Assert.Same(InputDevices.Keyboard, context.Keyboard);
        Assert.Same(InputDevices.Keyboard, menu.Devices.Device<Engine.Input.Devices.IKeyboard>());

        InputFeed.Press(KeyCode.Return);
        InputFeed.Type("`");
        // Submit and the typed text are seen only in the frame of the press; the next step clears
        // IsPerforming and empties inputString.
        EngineLoop.Step();
        Assert.True(context.IsPerforming(MainMenuInputContext.Gestures.Submit));
        Assert.False(context.IsPerforming(MainMenuInputContext.Gestures.Back));
        Assert.Contains("`", context.Keyboard.inputString);

        EngineLoop.Step();
        Assert.False(context.IsPerforming(MainMenuInputContext.Gestures.Submit));
        Assert.Equal("", context.Keyboard.inputString);
    }

    [Fact]
    public void AContextHandsOutDevicesAndGesturesOnlyWhileItsCriteriaHold()
    {
        Restart();
        bool paused = true;
        var context = new PauseMenuInputContext(new InputDeviceProvider(), () => paused);
        context.Initialise();
        int enabled = 0, disabled = 0, submits = 0;
        context.Enabled += () => enabled++;
        context.Disabled += () => disabled++;
        context.ListenForGesture(PauseMenuInputContext.Gestures.Submit, (gesture, name) => submits++);

        Assert.True(context.IsValid);
        Assert.Same(InputDevices.Keyboard, context.Keyboard);

        // With the criteria false, Update disables the context once. Its keyboard becomes another
        // object, which reports Return as not pressed and raises no Submit.
        paused = false;
        context.Update();
        Assert.False(context.IsValid);
        Assert.Equal(1, disabled);
        Assert.NotSame(InputDevices.Keyboard, context.Keyboard);

        InputFeed.Press(KeyCode.Return);
        EngineLoop.Step();
        context.Update();
        Assert.Equal(0, submits);
        Assert.False(context.IsPerforming(PauseMenuInputContext.Gestures.Submit));
        Assert.False(context.Keyboard.Key(KeyCode.Return).IsPressed);

        // Restoring the criteria enables the context and gives back the real keyboard, where
        // Return, pressed while disabled, is still held. That held press raised no gesture; Submit
        // comes from the new Space press.
        paused = true;
        context.Update();
        Assert.True(context.IsValid);
        Assert.Equal(1, enabled);
        Assert.True(context.Keyboard.Key(KeyCode.Return).IsPressed);
        InputFeed.Release(KeyCode.Return);
        EngineLoop.Step();
        InputFeed.Press(KeyCode.Space);
        EngineLoop.Step();
        context.Update();
        Assert.Equal(1, submits);
        Assert.True(context.IsPerforming(PauseMenuInputContext.Gestures.Submit));

        // A further Update with unchanged criteria raises neither event, so Enabled and Disabled
        // fire only on a change.
        context.Update();
        Assert.Equal(1, enabled);
        Assert.Equal(1, disabled);
    }

    private static string NewDataPath()
    {
        return Path.Combine(Path.GetTempPath(), "input-tests-" + Guid.NewGuid().ToString("N"));
    }

    // A player's user as the start makes it; disabled so that its contexts' criteria (which ask the
    // game manager and the game) are not evaluated; Input.Init is what its Start does.
    private static LTUser NewUser()
    {
        var user = new GameObject("Player").AddComponent<LTUser>();
        user.enabled = false;
        return user;
    }

    [Fact]
    public void AReboundTraversalKeyIsSavedAndReadBackAtTheNextStart()
    {
        // Both restarts use the same data path, so the binding saved in the first is read back in
        // the second.
        string data = NewDataPath();
        Restart(data);
        var traversal = NewUser().Input.Context<TraversalInputContext>();
        Assert.Equal(KeyCode.LeftArrow, traversal.KeyboardBindings.GetBinding(TraversalKeyBindings.Actions.MoveLeft));

        // What KeyCustomisationController does with the key it captured for the selected action.
        var map = traversal.KeyboardBindings;
        // The binding is stored under keyBindingTraversalMoveLeft as the key's name, A, which the
        // read of PlayerPrefs after the restart confirms.
        map.SetBinding(TraversalKeyBindings.Actions.MoveLeft, KeyCode.A);
        map.Save();

        Restart(data);
        Assert.Equal("A", PlayerPrefs.GetString("keyBindingTraversalMoveLeft"));
        var user = NewUser();
        traversal = user.Input.Context<TraversalInputContext>();
        Assert.Equal(KeyCode.A, traversal.KeyboardBindings.GetBinding(TraversalKeyBindings.Actions.MoveLeft));
        Assert.Equal(KeyCode.RightArrow, traversal.KeyboardBindings.GetBinding(TraversalKeyBindings.Actions.MoveRight));

        // After Init, pressing A moves left (-1). LeftArrow, no longer bound to MoveLeft, leaves
        // the horizontal axis at 0.
        user.Input.Init();
        InputFeed.Press(KeyCode.A);
        EngineLoop.Step();
        Assert.Equal(-1f, traversal.Axis("horizontal").Value);
        InputFeed.Release(KeyCode.A);
        InputFeed.Press(KeyCode.LeftArrow);
        EngineLoop.Step();
        Assert.Equal(0f, traversal.Axis("horizontal").Value);
    }

    [Fact]
    public void AnUnknownSavedKeyNameStopsLoadingTheBindings()
    {
        string data = NewDataPath();
        Restart(data);
        // GrabTL is read before MoveLeft, so its Z is applied. The unknown name then throws
        // ArgumentException, leaving MoveLeft at its default LeftArrow.
        PlayerPrefs.SetString("keyBindingTraversalGrabTL", "Z");
        PlayerPrefs.SetString("keyBindingTraversalMoveLeft", "NoSuchKey");
        PlayerPrefs.Save();

        var bindings = new TraversalKeyBindings();
        Assert.Throws<ArgumentException>(() => ZenriVik.Preferences.LoadKeyBindings(ref bindings));
        Assert.Equal(KeyCode.Z, bindings.GetBinding(TraversalKeyBindings.Actions.GrabTL));
        Assert.Equal(KeyCode.LeftArrow, bindings.GetBinding(TraversalKeyBindings.Actions.MoveLeft));

        // The player's user loads them while declaring its contexts, and declares none after it.
        var user = NewUser();
        Assert.NotNull(user.Input.Context<GlobalInputContext>());
        Assert.Null(user.Input.Context<TraversalInputContext>());
    }
}
