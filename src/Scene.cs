/*
 * Marker component for a loaded scene. It records the scene's name, path and root objects and
 * survives level loads in play mode. Unload runs the OnUnloading hook, destroys the root objects
 * other than its own, and raises Unloaded. It then destroys the marker and unloads unused assets.
 * FindMarker and FindMarkerByScenePath return the first marker whose name or path matches, or
 * null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

[ExecuteInEditMode]
public class Scene : MonoBehaviour
{
    public string SceneName;           // The name of the scene.
    public string ScenePath;           // The path of the scene (relative to the assets folder).
    public List<GameObject> RootGOs = new List<GameObject>();

    [ExposedMethod("Unload")]
    public string DebugUnload = "Unload";

    public event Action<Scene> Unloaded;

    public virtual void OnLoaded()
    {
    }

    public virtual void OnUnloaded()
    {
    }

    public void DestroyContents()
    {
        // Skips null entries and the marker's own GameObject, which is destroyed later in Unload.
        foreach (var instance in RootGOs.Where(o => o != null && o != gameObject))
        { 
            instance.SafeDestroy();
        }
    }
    
    public void Unload()
    {
        OnUnloading();
        DestroyContents();

        if (Unloaded != null)
        {
            // Raised before the marker itself is destroyed, so handlers still receive a live
            // marker.
            Unloaded(this);
        }

        gameObject.SafeDestroy();
        Resources.UnloadUnusedAssets();
    }

    protected virtual void OnUnloading()
    {
    }

    private void Awake()
    {
        // In edit mode the marker is not marked DontDestroyOnLoad.
        if (Application.isPlaying)
        {
            DontDestroyOnLoad(this);
        }
    }

    public static Scene FindMarkerByScenePath(string scenePath)
    {
        var sceneMarkers = Resources.FindObjectsOfTypeAll(typeof(Scene));

        if (sceneMarkers == null)
        {
            return null;
        }

        var sceneMarker = sceneMarkers.OfType<Scene>().FirstOrDefault(o => o.ScenePath == scenePath);

        return sceneMarker;
    }

    public static Scene FindMarker(string sceneName)
    {
        var sceneMarkers = Resources.FindObjectsOfTypeAll(typeof(Scene));
        
        if (sceneMarkers == null)
        {
            return null;
        }

        var sceneMarker = sceneMarkers.OfType<Scene>().FirstOrDefault(o => o.SceneName == sceneName);

        return sceneMarker;
    }
}
