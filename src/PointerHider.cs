/*
 * On mobile platforms hides the pointer and replaces its image with a single transparent pixel.
 */
using UnityEngine;

public class PointerHider : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		if( Application.isMobilePlatform )
		{
			Cursor.visible = false;
			
			Texture2D blank = new Texture2D( 1, 1 );
			blank.SetPixel( 0, 0, Color.clear );
			Cursor.SetCursor( blank, Vector2.zero, CursorMode.Auto );
		}
	}
}
