/*
 * Drives the active gamepad's two rumble motors from a set of registered sources. Each frame it
 * takes the strongest low and high requests across all sources, clamps them to 0..1 and sends them
 * to the device, but only while a game is running, the gamepad scheme is active and haptics are
 * enabled. Otherwise, and on quit or destroy, the motors are set to zero.
 */
using System.Linq;
using System.Collections.Generic;
using ZenriVik;
using UnityEngine;
using InControl;

public class GamepadVibration : MonoBehaviour {

    public interface IGamepadVibrationTrigger
    {
        float LowFreqMotor { get; }
        float HighFreqMotor { get; }
    }
    /// <summary>
    /// A HashSet, so a source registered twice counts once; Register returns false on a duplicate
    /// add and Unregister returns false when the source is absent.
    /// </summary>
    public HashSet<IGamepadVibrationTrigger> _triggers = new HashSet<IGamepadVibrationTrigger>();

    public bool Register(IGamepadVibrationTrigger trigger)
    {
        return _triggers.Add(trigger);
    }
    public bool Unregister(IGamepadVibrationTrigger trigger)
    {
        return _triggers.Remove(trigger);
    }
    private float LowFreqMotor
    {
        // Takes the maximum over all sources, or 0 when the set is empty; e.g. requests of 0.3 and
        // 1.4 give 1.4, which is clamped to 1.
        get { return Mathf.Clamp01(_triggers.Select(trigger => trigger.LowFreqMotor).DefaultIfEmpty(0f).Max()); }
    }
    private float HighFreqMotor
    {
        get { return Mathf.Clamp01(_triggers.Select(trigger => trigger.HighFreqMotor).DefaultIfEmpty(0f).Max()); }
    }

    protected void Update()
    {
        if (LTGame.Instance != null 
            && LTGame.Instance.Player.ControlSelection.ActiveScheme == ControlSchemes.Gamepad
            && GameManager.Instance.inGame
            && Preferences.HapticFeedbackEnabled)
        {
                    InputManager.ActiveDevice.Vibrate(LowFreqMotor, HighFreqMotor);
        }
        else
        {
            // Stops the motors whenever any condition fails, so rumble does not linger after the
            // player leaves the gamepad scheme or the game.
            InputManager.ActiveDevice.Vibrate(0f);
        }
    }

    void OnApplicationQuit()
    {
        InputManager.ActiveDevice.Vibrate(0f);
    }

    protected void OnDestroy()
    {
        // Make sure to turn off motors on scene load
        InputManager.ActiveDevice.Vibrate(0f);
    }
}
