/*
 * Draws a green debug label in debug builds only, showing the name of the UI object the event
 * system currently has selected (or "None") and the active InControl device's right-stick X and Y
 * values, in the top-left quarter of the screen. The label style is built lazily on the first GUI
 * call.
 */
using UnityEngine;
using InControl;
using UnityEngine.EventSystems;

public class OuyaInit : MonoBehaviour {

    GUIStyle labelStyle;

	void Awake () {
	}

    private void SetupFont(GUIStyle guiStyle)
    {
        guiStyle.normal.textColor = Color.green;
        guiStyle.fontSize = 24;
        // On high-density screens (above 150 dpi) the 24-point font is doubled to 48 so the label
        // stays readable.
        if (Screen.dpi > 150)
        {
            guiStyle.fontSize *= 2;
        }
    }

    void SetupGUIStyles()
    {
        if (labelStyle == null)
        {
            labelStyle = new GUIStyle(GUI.skin.label);
            SetupFont(labelStyle);
        }
    }

    void OnGUI()
    {
        if(Debug.isDebugBuild)
        {
            SetupGUIStyles();

            float yStart = 64;
            Rect area = new Rect(0, yStart, Screen.width/2, Screen.height/2);
            Color oldColor = GUI.contentColor;

            GUILayout.BeginArea(area);
            GameObject selectedGO = EventSystem.current.currentSelectedGameObject;
            string name = (selectedGO != null) ? selectedGO.name : "None";
            var stick = InputManager.ActiveDevice.RightStick;
            name += " " + stick.X + " " + stick.Y;
            GUILayout.Label(name, labelStyle);
            GUILayout.EndArea();
            GUI.contentColor = oldColor;
        }
    }
}
