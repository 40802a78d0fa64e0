/*
 * Adds a component to a game object that runs the given callback when Unity destroys that
 * component or its object.
 */
using UnityEngine;
using System;


public class AudioDestroyCallback : MonoBehaviour
{
    private Action _callback;

    public static void Create(GameObject parent, Action callback)
    {
        AudioDestroyCallback comp = parent.AddComponent<AudioDestroyCallback>();

        comp._callback = callback;
    }

    protected void OnDestroy()
    {
        _callback();
    }
}
