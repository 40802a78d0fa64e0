/*
 * Draws an on-screen text area that reports the Mono heap's used size over its total size in
 * megabytes, refreshed on every GUI pass; Start and Update are empty.
 */
using UnityEngine;

public class MemoryMonitor : MonoBehaviour 
{
    private GUIStyle textAreaStyle;

    void Start()
    {
     
    }

    void Update()
    {
    
    }
    

    /// <summary>
    /// Uses yellow 12-point text, doubled to 24 on screens reporting more than 150 dpi. Screen.dpi
    /// returns 0 when unknown, which keeps the size at 12.
    /// </summary>
    private void SetupFont(GUIStyle guiStyle)
    {
        guiStyle.normal.textColor = Color.yellow;
        guiStyle.fontSize = 12;
   
        if (Screen.dpi > 150)
        {
            guiStyle.fontSize *= 2;            
        }
    }

    private void SetupGUIStyles()
    {
        // The style is built lazily here because GUI.skin can only be read from inside OnGUI.
        if (textAreaStyle == null)
        {
            textAreaStyle = new GUIStyle(GUI.skin.textArea);
            SetupFont(textAreaStyle);            
        }
    }

    /// <summary>
    /// Divides by 1024 twice, so 3,145,728 bytes gives 3.0.
    /// </summary>
    public static float GetMb(long numBytes)
    {
        return numBytes / 1024f / 1024f;
    }

    void OnGUI()
    {
        SetupGUIStyles();

        Color saved = GUI.contentColor;
        GUI.contentColor = Color.green;        

        float monoHeap = GetMb(UnityEngine.Profiler.GetMonoHeapSize());
        float monoUsed = GetMb(UnityEngine.Profiler.GetMonoUsedSize());
       
        GUILayout.TextArea("Mono Heap: " + monoUsed.ToString("n2") + " / " + monoHeap.ToString("n2"), textAreaStyle);
        GUI.contentColor = saved;
        
    }

}
