/*
 * Wraps the system cursor's visibility and lock mode.
 */
using UnityEngine;

namespace ZenriVik
{
public class GameCursor : MonoBehaviour 
{
    [SerializeField]
    private Camera _camera;


    public bool Visible
    {
        get { return Cursor.visible; }
        set
        {
            Cursor.visible = value;
            // Showing the cursor also unlocks it, since a locked cursor is held at the window
            // centre.
            if (value)
                Locked = false;
        }
    }

    public bool Locked
    {
        get { return Cursor.lockState == CursorLockMode.Locked; }
        // Unlocking confines the cursor to the window instead of freeing it.
        set { Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.Confined; }
    }
}
}
