/*
 * Pauses the game in any frame where Escape, or the active controller's Start or Select button,
 * was pressed down.
 */
using UnityEngine;

[System.Obsolete]
public class PauseGameInput : MonoBehaviour
{
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) ||
           InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Start).WasPressed ||
           InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Select).WasPressed)
        {
            GameManager.Instance.PauseGame();
        }
    }
}
