/*
 * Obtains a Steam auth session ticket and hands it to the caller as lowercase hex. getToken fails
 * at once when Steamworks is not initialised; otherwise Deploy stores the callback, requests a
 * ticket and copies its bytes. Steam later sends a GetAuthSessionTicketResponse_t result. Only an
 * OK result turns the stored bytes into hex and calls the callback, which sets hasToken.
 * isValidUser and getHexTicket read the state that this sequence leaves behind.
 */
using System;
using System.Text;
using Steamworks;

namespace ZenriVik.Server.Auth
{
    public class SteamAuthenticationService : IAuthenticationService
    {
        private class AuthenticateSteamUserRequest
        {
            private Callback<GetAuthSessionTicketResponse_t> m_SteamAuthenticationTicketReceived;
            private Action<string> m_onResponse;

            private byte[] m_authTicket;
            private HAuthTicket m_ticketHandle;

            private bool valid;
            private string hexTicket;

            public AuthenticateSteamUserRequest()
            {
                // The Steam callback is registered only when the Connected event fires after this
                // object is built; until then ticket responses are not received.
                SteamworksDotNet.Connected += OnConnected;
            }

            private void OnConnected()
            {
                m_SteamAuthenticationTicketReceived = Callback<GetAuthSessionTicketResponse_t>.Create(OnSteamAuthenticationReceived);
            }

            public void Deploy(Action<string> OnResponse)
            {
                m_onResponse = OnResponse;

                // The ticket is written into a 1024-byte buffer, and authTicketSize gives its real
                // length, which is copied into an exact-size array. For example, a reported size
                // of 240 means 240 bytes are kept and the hex string has 480 characters.
                const int maxTicketSize = 1024;
                UInt32 authTicketSize;
                byte[] ticketBuffer = new byte[maxTicketSize];
                m_ticketHandle = SteamUser.GetAuthSessionTicket(ticketBuffer, maxTicketSize, out authTicketSize);
                m_authTicket = new byte[authTicketSize];
                Array.Copy(ticketBuffer, m_authTicket, authTicketSize);
            }

            public void CancelTicket()
            {
                SteamUser.CancelAuthTicket(m_ticketHandle);
            }

            public bool isValid()
            {
                return valid;
            }

            public string getTicketAsHex()
            {
                return hexTicket;
            }

            private void OnSteamAuthenticationReceived(GetAuthSessionTicketResponse_t ticket)
            {
                if(ticket.m_eResult == EResult.k_EResultOK)
                {
                    valid = true;
                }
                else
                {
                    valid = false;
                }

                // On a non-OK result the response callback is not called at all.
                if (valid && m_onResponse != null)
                {
                    hexTicket = ByteArrayToString(m_authTicket);
                    m_onResponse(hexTicket);
                }
            }
        }

        private AuthenticateSteamUserRequest m_steamRequest;
        private bool hasToken = false;

        public SteamAuthenticationService()
        {
            m_steamRequest = new AuthenticateSteamUserRequest();
        }

        /// <summary>
        /// True only after a ticket has been delivered and Steam has answered with an OK result.
        /// </summary>
        public bool isValidUser()
        {
            return hasToken && m_steamRequest.isValid();
        }

        public void getToken(Action<string> OnResponse, Action failed = null)
        {
            if (!SteamworksDotNet.Initialized)
            {
                if (failed != null)
                    failed();
                return;
            }

            m_steamRequest.Deploy((string ticket) =>
            {
                if (ticket != null)
                {
                    hasToken = true;
                }
                OnResponse(ticket);
            });
        }

        /// <summary>
        /// Returns null until a ticket has been delivered to getToken's callback.
        /// </summary>
        public string getHexTicket()
        {
            if (hasToken)
            {
                return m_steamRequest.getTicketAsHex();
            }
            return null;
        }

        /// <summary>
        /// Does nothing when Steamworks is not initialised. Otherwise it cancels the ticket with
        /// Steam and clears hasToken.
        /// </summary>
        public void cancelTicket()
        {
            if (!SteamworksDotNet.Initialized)
                return;

            if (m_steamRequest != null)
            {
                m_steamRequest.CancelTicket();
                hasToken = false;
            }
        }

        /// <summary>
        /// Each byte becomes two lowercase hex digits; for example, bytes 0x0A and 0xFF give
        /// "0aff".
        /// </summary>
        private static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }
    }
}
