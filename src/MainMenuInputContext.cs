/*
 * Binds main menu gestures to keyboard keys and generic gamepad controls. Each override first lets
 * the base class define its bindings and then attaches listeners per gesture. Keys and buttons
 * raise gestures on press, while left-stick gestures fire when the axis passes a threshold. Some
 * gestures are defined more than once with different inputs, such as Submit.
 */
using static Context;
using UnityEngine;
using Engine.Input;
using Engine.Input.Devices;
using Engine.Input.Devices.Generic;
using Engine.Input.Gestures;
using Engine.Input.Gestures.Gamepad;

public class MainMenuInputContext : InputContext<MainMenuInputContext.Gestures>
{
    public enum Gestures
    {
        SelectUp,
        SelectDown,
        SelectLeft,
        SelectRight,
        DPadDown,
        DPadUp,
        DPadLeft,
        DPadRight,
        Submit,
        Back,
        NextPage,
        PreviousPage
    }

    public MainMenuInputContext(IInputProvider deviceProvider, CriteriaPredicate criteria)
        : base(deviceProvider, criteria)
    {
        
    }

    protected override void DefineKeyboardAndMouseGestures(IKeyboard keyboard, IMouse mouse)
    {
        base.DefineKeyboardAndMouseGestures(keyboard, mouse);
        DefineGesture(Gestures.SelectUp, new[] { new ButtonPressGestureListener(keyboard.Key(KeyCode.UpArrow)) });
        DefineGesture(Gestures.SelectDown, new[] { new ButtonPressGestureListener(keyboard.Key(KeyCode.DownArrow)) });
        DefineGesture(Gestures.SelectLeft, new[] { new ButtonPressGestureListener(keyboard.Key(KeyCode.LeftArrow)) });
        DefineGesture(Gestures.SelectRight, new[] { new ButtonPressGestureListener(keyboard.Key(KeyCode.RightArrow)) });

        // Submit is defined once for each of Return, keypad Enter and Space.
        DefineGesture(Gestures.Submit, new[] { new ButtonPressGestureListener(keyboard.Key(KeyCode.Return)) });
        DefineGesture(Gestures.Submit, new[] { new ButtonPressGestureListener(keyboard.Key(KeyCode.KeypadEnter)) });
        DefineGesture(Gestures.Submit, new[] { new ButtonPressGestureListener(keyboard.Key(KeyCode.Space)) });
        DefineGesture(Gestures.Back, new[] { new ButtonPressGestureListener(keyboard.Key(KeyCode.Escape)) });
        // The keyboard has only NextPage, on Tab, so PreviousPage is bound on the gamepad alone.
        DefineGesture(Gestures.NextPage, new[] { new ButtonPressGestureListener(keyboard.Key(KeyCode.Tab)) });
    }

    protected override void DefineGenericGamepadBindings(IGenericConsoleGamepad gamepad)
    {
        base.DefineGenericGamepadBindings(gamepad);
        
        // D-pad presses raise their own DPad gestures, separate from the Select gestures that the
        // left stick raises below.
        DefineGesture(Gestures.DPadUp, new[] { new ButtonPressGestureListener(gamepad.Button(Buttons.DPadUp)) });
        DefineGesture(Gestures.DPadDown, new[] { new ButtonPressGestureListener(gamepad.Button(Buttons.DPadDown)) });
        DefineGesture(Gestures.DPadLeft, new[] { new ButtonPressGestureListener(gamepad.Button(Buttons.DPadLeft)) });
        DefineGesture(Gestures.DPadRight, new[] { new ButtonPressGestureListener(gamepad.Button(Buttons.DPadRight)) });

        // The stick must pass 0.8 in a direction: a vertical value of 0.9 raises SelectUp, -0.9
        // raises SelectDown, and 0.5 raises neither. 0.2f is passed as each listener's third
        // argument.
        DefineGesture(Gestures.SelectUp, new IGestureListener[] { new AxisGestureListener(gamepad.Axis1D(Axis1D.LeftStickV), (axis) => axis.Value > 0.8f, 0.2f)});
        DefineGesture(Gestures.SelectDown, new IGestureListener[] { new AxisGestureListener(gamepad.Axis1D(Axis1D.LeftStickV), (axis) => axis.Value < -0.8f, 0.2f) });
        DefineGesture(Gestures.SelectRight, new IGestureListener[] { new AxisGestureListener(gamepad.Axis1D(Axis1D.LeftStickH), (axis) => axis.Value > 0.8f, 0.2f) });
        DefineGesture(Gestures.SelectLeft, new IGestureListener[] { new AxisGestureListener(gamepad.Axis1D(Axis1D.LeftStickH), (axis) => axis.Value < -0.8f, 0.2f) });

        // Action1 submits and Action2 goes back, matching Return and Escape on the keyboard.
        DefineGesture(Gestures.Submit, new[] { new ButtonPressGestureListener(gamepad.Button(Buttons.Action1)) });
        DefineGesture(Gestures.Back, new[] { new ButtonPressGestureListener(gamepad.Button(Buttons.Action2)) });

        // The bumpers page in both directions, right for next and left for previous.
        DefineGesture(Gestures.NextPage, new[] { new ButtonPressGestureListener(gamepad.Button(Buttons.RightBumper)) });
        DefineGesture(Gestures.PreviousPage, new[] { new ButtonPressGestureListener(gamepad.Button(Buttons.LeftBumper)) });

    }
}
