/*
 * Turns keyboard and mouse input into bread commands. While the left mouse button is held, mouse
 * movement builds a virtual stick; otherwise the horizontal and vertical axes drive movement.
 * Start looks up the mouse and keyboard devices before running the base start. Each Update runs
 * the base update first and then refreshes the vector that CurrentMovementInput returns. Corner
 * pivot and grab use keys looked up from the keyboard bindings by each corner's action, while
 * reset and present-on-plate use fixed keys.
 */
using System;
using Engine;
using Engine.Input;
using Engine.Input.Devices;
using UnityEngine;

/// <summary>
/// Maps keyboard and/or mouse input to bread behavior
/// </summary>
public class KeyboardAndMouseBreadController : BreadGenericController
{
    private Vector2 _inputDirection;
    /// <summary>
    /// These are static, so every instance shares the devices found by the most recent Start.
    /// </summary>
    private static IMouse _mouseDevice;
    private static IKeyboard _keyboardDevice;
    /// <summary>
    /// Holds the mouse offset since the left button went down, with each axis kept within plus or
    /// minus boundary.
    /// </summary>
    private Vector2 _accumulatedMouseMovement = Vector2.zero;
    public readonly float boundary = 4;
    public Vector2? MouseInputDirection
    {
        get
        {
            // Returns null while the button is up, so callers can tell mouse steering apart from
            // axis input.
            return (_mouseDevice != null && _mouseDevice.Button(Mouse.Buttons.Left).IsPressed) ? _inputDirection : (Vector2?)null;
        }
    }

    public Vector2 MouseInputPosition
    {
        get
        {
            return (Vector2)(_mouseDevice == null ? Vector3.zero : _mouseDevice.Position);
        }
    }

    public float MoveInputPct
    {
        get
        {
            return Mathf.Clamp01(_inputDirection.magnitude);
        }
    }

    protected override void Start()
    {
        _mouseDevice = _input.Devices.Device<IMouse>();
        _keyboardDevice = _input.Devices.Device<IKeyboard>();
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
        DoMouseVirtualStickUpdate();
    }

    private void DoMouseVirtualStickUpdate()
    {
        IInputAxis horizontalAxis, verticalAxis;
        if (_mouseDevice.Button(Mouse.Buttons.Left).IsPressed)
        {
            // Example with boundary 4: an accumulated x of 6 clamps to 4 and becomes 1, and a y of
            // 2 becomes 0.5. The resulting magnitude of about 1.12 is then normalized below.
            _accumulatedMouseMovement.x = Mathf.Clamp(_accumulatedMouseMovement.x + _mouseDevice.Movement.x, -boundary, boundary);
            _accumulatedMouseMovement.y = Mathf.Clamp(_accumulatedMouseMovement.y + _mouseDevice.Movement.y, -boundary, boundary);
            _inputDirection = _accumulatedMouseMovement / boundary;
        }
        else
        {
            // Releasing the button drops the accumulated offset, so the next drag starts again
            // from the centre.
            _accumulatedMouseMovement = Vector2.zero;
            horizontalAxis = m_inputContext.Axis("horizontal");
            verticalAxis = m_inputContext.Axis("vertical");
            _inputDirection = new Vector2(horizontalAxis.Value, verticalAxis.Value);
        }
        if (_inputDirection.magnitude > 1f)  //normalize useless for button inputs
        {
            _inputDirection.Normalize();
        }
    }

    protected override Vector2 CurrentMovementInput
    {
        get { return _inputDirection; }
    }

    protected override bool IsResetButtonPressed
    {
        get { return m_inputContext.Keyboard.Key(KeyCode.Backspace).JustPressed; }
    }

    protected override bool IsAttemptingPivotOnCorner(BreadControl.BreadCorner corner)
    {
        TraversalKeyBindings bindings = m_inputContext.KeyboardBindings;
        var key = bindings.GetBinding(corner.pivotAction);
        return _keyboardDevice.Key(key).IsPressed;
    }

    protected override bool HasGrabButtonJustBeenPressedForCorner(BreadControl.BreadCorner corner)
    {
        TraversalKeyBindings bindings = m_inputContext.KeyboardBindings;
        var grabKey = _keyboardDevice.Key(bindings.GetBinding(corner.holdAction));
        return grabKey.JustPressed;
    }

    protected override bool HasPresentOnPlateButtonJustBeenPressed
    {
        get { return _keyboardDevice.Key(KeyCode.Space).JustPressed; }
    }
}
