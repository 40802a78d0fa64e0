// Stand-in for Steamworks.NET's SteamAPI, SteamUser, SteamFriends, SteamScreenshots, SteamController and InteropHelp: one local user, no Steam client or servers.
using System;
using System.Security.Cryptography;
using UnityEngine;

namespace Steamworks
{
    public static class SteamAPI
    {
        internal static bool s_initialized;

        /// <summary>Starts the local stand-in (always succeeds: the one local user is logged on).</summary>
        public static bool Init() { s_initialized = true; return true; }
        public static void Shutdown() { s_initialized = false; Dispatch.Clear(); }
        public static bool IsSteamRunning() { return s_initialized; }
        /// <summary>Delivers the results posted since the last call to their Callback/CallResult handlers.</summary>
        public static void RunCallbacks() { Dispatch.Run(); }
    }

    public static class InteropHelp
    {
        /// <summary>Throws unless SteamAPI.Init succeeded, as the real binding does.</summary>
        public static void TestIfAvailableClient()
        {
            if (!SteamAPI.s_initialized) throw new InvalidOperationException("Steamworks is not initialized.");
        }
    }

    public static class SteamUser
    {
        // The individual-account id of the one local user (account number 1 in the public universe).
        internal static readonly CSteamID s_localUser = new CSteamID(76561197960265729UL);
        static uint s_nextTicket = 1;

        public static CSteamID GetSteamID() { InteropHelp.TestIfAvailableClient(); return s_localUser; }

        /// <summary>Issues a ticket of random bytes for the logged-on local user, as the local client does; the response
        /// (OK) follows. Only a server checking it with Steam could tell it is not a real one.</summary>
        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            InteropHelp.TestIfAvailableClient();
            int size = Math.Min(Math.Min(cbMaxTicket, pTicket.Length), 240);
            RandomNumberGenerator.Fill(new Span<byte>(pTicket, 0, size));
            pcbTicket = (uint)size;
            var handle = new HAuthTicket(s_nextTicket++);
            Dispatch.Post(new GetAuthSessionTicketResponse_t { m_hAuthTicket = handle, m_eResult = EResult.k_EResultOK });
            return handle;
        }

        public static void CancelAuthTicket(HAuthTicket hAuthTicket) { InteropHelp.TestIfAvailableClient(); }
    }

    public static class SteamFriends
    {
        /// <summary>The local user's name is the account name of this machine; Steam answers "[unknown]" for users it doesn't know.</summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            InteropHelp.TestIfAvailableClient();
            return steamIDFriend == SteamUser.s_localUser ? Environment.UserName : "[unknown]";
        }
    }

    public static class SteamScreenshots
    {
        static uint s_next = 1;
        internal static bool s_hooked;

        public static void HookScreenshots(bool bHook) { InteropHelp.TestIfAvailableClient(); s_hooked = bHook; }

        /// <summary>There is no Steam screenshot library here: the call only logs.</summary>
        public static ScreenshotHandle AddScreenshotToLibrary(string pchFilename, string pchThumbnailFilename, int nWidth, int nHeight)
        {
            InteropHelp.TestIfAvailableClient();
            Debug.Log("Steam screenshot library (not available here): " + pchFilename + " " + nWidth + "x" + nHeight);
            return new ScreenshotHandle(s_next++);
        }
    }

    public static class SteamController
    {
        /// <summary>No Steam Controller is attached here.</summary>
        public static bool GetControllerState(uint unControllerIndex, out SteamControllerState_t pState)
        {
            InteropHelp.TestIfAvailableClient();
            pState = default(SteamControllerState_t);
            return false;
        }
    }
}
