/*
 * Loads the scene named in MainSceneName as soon as this object wakes.
 */
using UnityEngine;
using ZenriVik;

public class InitialScene : MonoBehaviour
{
    public string MainSceneName;

    void Awake()
    {
        Application.LoadLevel(MainSceneName);
    }
}
