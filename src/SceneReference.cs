using UnityEngine;

using Engine;

/// <summary>
/// Represents a wrapper around Unity's level-loading system.
/// </summary>
public class SceneReference : MonoBehaviour
{
    [HideInInspector]
    public string SceneName;
    [HideInInspector]
    public string ScenePath;

    /// <summary>
    /// Should we load this scene when the game is booted?
    /// </summary>
    public bool LoadOnStart;

    private void Start()
    {
        if (LoadOnStart && !string.IsNullOrEmpty(SceneName))
        {
            SceneStreamer.Load(SceneName, null, false, true, 0);
        }
    }
}
