/*
 * Starts the Steam API in Awake unless an earlier instance already has, and logs a warning when
 * starting fails. On success, Start raises Connected and messages LTGame, and Update runs Steam's
 * callbacks each frame. Quitting shuts the API down and clears Initialized.
 */
using System;
using Steamworks;
using UnityEngine;

/// <summary>
/// Starts the Steam API once, runs its callbacks each frame, and tells listeners when it is connected.
/// </summary>
public class SteamworksDotNet : MonoBehaviour
{
    public static bool Initialized { get; private set; }

    public static event Action Connected;

    private void Awake()
    {
        if (Initialized)
        {
            return;
        }

        // Initialized is static, so later instances skip Init while it holds.
        Initialized = SteamAPI.Init();
        if (!Initialized)
        {
            Debug.LogWarning("SteamworksDotNet: Steam is not running; playing without it.");
        }
    }

    private void Start()
    {
        if (Initialized)
        {
            GameExtensions.SafeInvoke(Connected);
            if (ZenriVik.LTGame.Instance != null)
            {
                ZenriVik.LTGame.Instance.SendMessage("OnConnectedToSteam", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void Update()
    {
        if (Initialized)
        {
            SteamAPI.RunCallbacks();
        }
    }

    private void OnApplicationQuit()
    {
        if (Initialized)
        {
            SteamAPI.Shutdown();
            Initialized = false;
        }
    }
}
