/*
 * Debug screen that shows a single Load button in a quarter-screen area 100 pixels down and calls
 * LTProgress.Load when it is clicked.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SaveLoadTest : MonoBehaviour
{    
	private GUIStyle labelStyle;
	private float yPos = 100f;

	void SetupFont(GUIStyle guiStyle)
	{
		guiStyle.normal.textColor = Color.green;
		guiStyle.fontSize = 12;
		
		// On screens above 150 dpi the 12-point size doubles to 24.
		if (Screen.dpi > 150.0f)
			guiStyle.fontSize *= 2;
	}
	
	void SetupGUIStyles()
	{
		if (labelStyle == null)
		{
			labelStyle = new GUIStyle (GUI.skin.label);
			
			SetupFont (labelStyle);
		}
	}
	
	void OnGUI()
	{
		Rect buttonArea = new Rect (0,yPos,Screen.width / 4,Screen.height / 4);
		
		GUILayout.BeginArea (buttonArea);
		 
		if (GUILayout.Button("Load"))
		     LTProgress.Load (); 

		GUILayout.EndArea ();		
	}
}
