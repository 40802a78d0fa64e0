/*
 * Keeps its game object alive across scene loads. On mobile platforms it also hides the cursor,
 * installs a one-pixel clear cursor texture and sets Screen.sleepTimeout to -1, Unity's
 * never-sleep value.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    void OnEnable()
    {

    }

    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);

        if(Application.isMobilePlatform)
        {
            Cursor.visible = false;

            Texture2D tex = new Texture2D(1, 1);
            tex.SetPixel(0, 0, Color.clear);

            Cursor.SetCursor(tex, Vector2.zero, CursorMode.Auto);

            Screen.sleepTimeout = -1;
        }
    }
}
