/*
 * Chooses which camera drives the point of view from the active control scheme, carrying the
 * current view across so that switching does not jump. Start subscribes to scheme changes and then
 * applies the current scheme once, because no event fires for the scheme that is already set.
 */
using Engine;

using UnityEngine;

public class GameplayController : MonoBehaviour
{
    [UnityEngine.SerializeField] private CameraBase MouseCamera;
    [UnityEngine.SerializeField] private CameraBase GamepadCamera;
    [UnityEngine.SerializeField] private CameraPOVProvider _cameraInterface;

    private void Start()
    {
        ZenriVik.LTGame.Instance.Player.ControlSelection.SchemeChanged += OnControlSchemeChanged;
        OnControlSchemeChanged(ZenriVik.LTGame.Instance.Player.ControlSelection.ActiveScheme);
    }

    private void OnControlSchemeChanged(ZenriVik.ControlSchemes controlSchemes)
    {
        switch (controlSchemes)
        {
            case ZenriVik.ControlSchemes.Gamepad:
                // Assigns the mouse camera's POV as a whole, whereas the other branch copies
                // position, orientation and FOV one by one.
                GamepadCamera.POV = MouseCamera.POV;
                _cameraInterface.Camera = GamepadCamera;
                break;
            // Touch has no case, so switching to it leaves the current camera in place.
            case ZenriVik.ControlSchemes.KeyboardAndMouse:
                MouseCamera.POV.Position = GamepadCamera.POV.Position;
                MouseCamera.POV.Orientation = GamepadCamera.POV.Orientation;
                MouseCamera.POV.FOV = GamepadCamera.POV.FOV;
                _cameraInterface.Camera = MouseCamera;
                break;
        }
    }
}
