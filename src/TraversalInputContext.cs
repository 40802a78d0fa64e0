/*
 * Maps keyboard and Steam controller input to eight grab and pivot gestures, plus two movement
 * axes on the keyboard. All gestures are declared in the constructor, and each Define override
 * lets the base class add its own definitions first. Key codes come from the TraversalKeyBindings
 * object and are read once, at the moment the keyboard gestures are defined.
 */
using UnityEngine;
using Engine.Input;
using Engine.Input.Devices;
using Engine.Input.Devices.Generic;
using IGamepad = Engine.Input.Devices.XBox360.IXbox360Gamepad;
using Engine.Input.Devices.XBox360;

public class TraversalInputContext : InputContext<TraversalInputContext.Gestures>
{

    public enum Gestures
    {
        GrabTL,
        GrabTR,
        GrabBL,
        GrabBR,
        PivotTL,
        PivotTR,
        PivotBL,
        PivotBR
    }

    private TraversalKeyBindings m_keyboardBindings;

    /// <summary>
    /// Declares all eight gestures up front so the device-specific Define overrides can attach
    /// listeners to them by enum value.
    /// </summary>
    public TraversalInputContext(Context.CriteriaPredicate criteria, TraversalKeyBindings bindings) : base(criteria)
    {
        this.m_keyboardBindings = bindings;

        this.DeclareGesture(Gestures.GrabBL);
        this.DeclareGesture(Gestures.GrabBR);
        this.DeclareGesture(Gestures.GrabTL);
        this.DeclareGesture(Gestures.GrabTR);
        this.DeclareGesture(Gestures.PivotBL);
        this.DeclareGesture(Gestures.PivotBR);
        this.DeclareGesture(Gestures.PivotTL);
        this.DeclareGesture(Gestures.PivotTR);
    }

    /// <summary>
    /// Same as the two-argument constructor, then assigns a specific input provider.
    /// </summary>
    public TraversalInputContext(IInputProvider provider, Context.CriteriaPredicate criteria, TraversalKeyBindings bindings) : this(criteria, bindings)
    {
        this.InputProvider = provider;
    }

    public TraversalKeyBindings KeyboardBindings
    {
        get { return this.m_keyboardBindings; }
    }

    /// <summary>
    /// Only the four grab gestures get keyboard listeners, each a double-press listener on its
    /// bound key (Q for GrabTL by default); the pivot gestures get none on keyboard.
    /// </summary>
    protected override void DefineKeyboardAndMouseGestures(IKeyboard keyboard, IMouse mouse)
    {
        base.DefineKeyboardAndMouseGestures(keyboard, mouse);

        this.DefineGesture(Gestures.GrabBL, new[] { new ButtonDoublePressGestureListener(keyboard.Key(this.m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.GrabBL)), 0.3f) });
        this.DefineGesture(Gestures.GrabBR, new[] { new ButtonDoublePressGestureListener(keyboard.Key(this.m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.GrabBR)), 0.3f) });
        this.DefineGesture(Gestures.GrabTL, new[] { new ButtonDoublePressGestureListener(keyboard.Key(this.m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.GrabTL)), 0.3f) });
        this.DefineGesture(Gestures.GrabTR, new[] { new ButtonDoublePressGestureListener(keyboard.Key(this.m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.GrabTR)), 0.3f) });

        // Vertical pairs MoveBackward with MoveForward and horizontal pairs MoveLeft with
        // MoveRight, using the keys bound when this runs.
        this.DefineAxis("vertical", new ButtonAxis(keyboard.Key(this.m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.MoveBackward)), keyboard.Key(this.m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.MoveForward)), false));
        this.DefineAxis("horizontal", new ButtonAxis(keyboard.Key(this.m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.MoveLeft)), keyboard.Key(this.m_keyboardBindings.GetBinding(TraversalKeyBindings.Actions.MoveRight)), false));
    }

	/// <summary>
	/// Adds nothing beyond the base definitions, so no traversal gesture gets an Xbox 360 listener
	/// here.
	/// </summary>
	protected override void DefineXbox360GamepadGestures(IGamepad xbox360Gamepad)
	{
		base.DefineXbox360GamepadGestures(xbox360Gamepad);
	}


    /// <summary>
    /// Unlike the keyboard, the Steam controller maps all eight gestures, each to a held button:
    /// Button0 to Button3 for the grabs, and the bumpers and triggers for the pivots.
    /// </summary>
    protected override void DefineSteamControllerGestures(Engine.Input.Devices.Controllers.SteamController.ISteamController controller)
    {
        base.DefineSteamControllerGestures(controller);

        this.DefineGesture(Gestures.GrabBL, new IGestureListener[] { new ButtonHeldGestureListener(controller.Button(Engine.Input.Devices.Controllers.SteamController.Buttons.Button0)) });
        this.DefineGesture(Gestures.GrabBR, new IGestureListener[] { new ButtonHeldGestureListener(controller.Button(Engine.Input.Devices.Controllers.SteamController.Buttons.Button1)) });
        this.DefineGesture(Gestures.GrabTL, new IGestureListener[] { new ButtonHeldGestureListener(controller.Button(Engine.Input.Devices.Controllers.SteamController.Buttons.Button2)) });
        this.DefineGesture(Gestures.GrabTR, new IGestureListener[] { new ButtonHeldGestureListener(controller.Button(Engine.Input.Devices.Controllers.SteamController.Buttons.Button3)) });

        this.DefineGesture(Gestures.PivotBL, new IGestureListener[] { new ButtonHeldGestureListener(controller.Button(Engine.Input.Devices.Controllers.SteamController.Buttons.LeftBumper)) });
        this.DefineGesture(Gestures.PivotBR, new IGestureListener[] { new ButtonHeldGestureListener(controller.Button(Engine.Input.Devices.Controllers.SteamController.Buttons.RightBumper)) });
        this.DefineGesture(Gestures.PivotTL, new IGestureListener[] { new ButtonHeldGestureListener(controller.Button(Engine.Input.Devices.Controllers.SteamController.Buttons.LeftTrigger)) });
        this.DefineGesture(Gestures.PivotTR, new IGestureListener[] { new ButtonHeldGestureListener(controller.Button(Engine.Input.Devices.Controllers.SteamController.Buttons.RightTrigger)) });
    }

    /// <summary>
    /// Like the Xbox override, leaves the traversal gestures without generic gamepad listeners.
    /// </summary>
    protected override void DefineGenericGamepadBindings(IGenericConsoleGamepad gamepad)
    {
        base.DefineGenericGamepadBindings(gamepad);
    }
}
