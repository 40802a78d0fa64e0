/*
 * Per-connection record for the telnet server: remote endpoint, connect time, login state and the
 * text typed since the last Enter.
 */
using System;
using UnityEngine;
using System.Net;

namespace TelnetServer
{
	public class Client
	{
		public string commandIssued = string.Empty;

		public IPEndPoint remoteEndPoint;
		public DateTime connectedAt;
		public EClientState clientState;

		public Client(IPEndPoint _remoteEndPoint, DateTime _connectedAt, EClientState _clientState)
		{
			remoteEndPoint = _remoteEndPoint;
			connectedAt = _connectedAt;
			clientState = _clientState;
		}
	}
}
