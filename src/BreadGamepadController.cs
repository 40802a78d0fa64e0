/*
 * Binds the generic bread controller to a gamepad. Movement comes from the active InControl
 * device's left stick, while reset, pivot, grab and present read the traversal input context's
 * generic gamepad. Pivot counts while a button is held; the others react only on the frame it goes
 * down.
 */
using ZenriVik;
using UnityEngine;
using InControl;
using Engine.Input.Devices.Generic;

public class BreadGamepadController : BreadGenericController
{
    protected override UnityEngine.Vector2 CurrentMovementInput
    {
        get { return InControl.InputManager.ActiveDevice.LeftStick.Vector; }
    }

    protected override bool IsResetButtonPressed
    {
        get { return m_inputContext.GenericGamepad.Button(Buttons.Action2).JustPressed; }
    }

    protected override bool IsAttemptingPivotOnCorner(BreadControl.BreadCorner corner)
    {
        // A missing generic gamepad reads as not pressed; each corner carries its own button
        // mapping.
        return m_inputContext.GenericGamepad != null && m_inputContext.GenericGamepad.Button(corner.genericGamepadPivotButton).IsPressed;
    }

    protected override bool HasGrabButtonJustBeenPressedForCorner(BreadControl.BreadCorner corner)
    {
        return m_inputContext.GenericGamepad != null && m_inputContext.GenericGamepad.Button(corner.genericGamepadGrabButton).JustPressed;
    }

    protected override bool HasPresentOnPlateButtonJustBeenPressed
    {
        get
        {
            // A click on either stick counts.
            return m_inputContext.GenericGamepad.Button(Buttons.RightStick).JustPressed ||
                   m_inputContext.GenericGamepad.Button(Buttons.LeftStick).JustPressed;
        }
    }
}
