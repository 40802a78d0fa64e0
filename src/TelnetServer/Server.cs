/*
 * Runs a TCP telnet console on port 2023 that asks for a password and then turns typed command
 * names into CommandAction callbacks. Init starts a foreground polling thread, binds the listener
 * and begins an async accept chain. Each accepted socket gets a Client record and a 1024-byte
 * buffer, stored in two dictionaries guarded by one lock on clientList. For each client, sends and
 * receives alternate: every send completion starts a receive, and every receive either sends a
 * reply or starts the next receive, so a socket has at most one pending receive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common;
using UnityEngine;
using PN;

namespace TelnetServer
{
	class Server
	{
		private Socket serverSocket;
		private Thread background;
		/// <summary>
		/// Set by Terminate; the polling loop and AcceptConnection both read it to stop work.
		/// </summary>
		private bool terminate = false;
		/// <summary>
		/// Toggled by the lock and unlock console commands; while false, AcceptConnection stops the
		/// accept chain.
		/// </summary>
		private bool newClients = true;

		/// <summary>
		/// Gets the command name for each recognised command from a logged-in client; it is invoked
		/// on a socket callback thread, not Unity's main thread.
		/// </summary>
		public Action<string> CommandAction;

		/// <summary>
		/// Its lock also guards buffers; AcceptConnection adds to both dictionaries and DropClient
		/// removes from both.
		/// </summary>
		private Dictionary<Socket, Client> clientList = new Dictionary<Socket, Client>();
		
		private const int dataSize = 1024;
		/// <summary>
		/// One reusable receive buffer per client; each receive overwrites it from index 0.
		/// </summary>
		private Dictionary<Socket, byte[]> buffers = new Dictionary<Socket, byte[]>();
		
		public Server()
		{
		}
		/// <summary>
		/// Finalizer shuts the server down when the object is collected; Terminate expects Init to
		/// have created the thread and socket.
		/// </summary>
		~Server()
		{
			Terminate();
		}

		/// <summary>
		/// Order matters: the polling thread starts first, then the socket is created, bound to
		/// port 2023 on all IPv4 interfaces, put into listen mode and given its first BeginAccept;
		/// a bind failure throws from Init with the thread already running.
		/// </summary>
		public void Init()
		{
			Debug.Log("Starting... 0");
			background = new Thread(backgroundThread);
			// As a foreground thread it keeps the process alive until Terminate sets the flag and
			// joins it.
			background.IsBackground = false;
			background.Start();
			
			Debug.Log("Starting... 1");
			serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			Debug.Log("Starting... 2");
			IPEndPoint host = new IPEndPoint(IPAddress.Any, 2023);
			Debug.Log("Starting... 3");
			serverSocket.Bind(host);
			Debug.Log("Starting... 4");
			serverSocket.Listen(0);
			Debug.Log("Starting... 5");
			serverSocket.BeginAccept(new AsyncCallback(AcceptConnection), serverSocket);
		
			Debug.Log("Server socket listening to upcoming connections.");
		}
		
		/// <summary>
		/// Join blocks until the polling loop sees the flag; closing the listener then completes
		/// the pending accept, whose callback sees terminate and returns; finally every client
		/// socket is closed under the lock and both dictionaries are emptied.
		/// </summary>
		public void Terminate()
		{
			terminate = true;
			background.Join();
			serverSocket.Close();
			lock (clientList)
			{
				foreach (var socket in clientList.Keys.ToArray())
					socket.Close();
				clientList.Clear();
				buffers.Clear();
			}
		}

		/// <summary>
		/// Throws KeyNotFoundException once the client has been removed; callers run it inside try
		/// blocks whose catch calls DropClient.
		/// </summary>
		private byte[] GetBuffer(Socket socket)
		{
			lock (clientList)
				return buffers[socket];
		}

		/// <summary>
		/// Removes both entries under the lock but closes the socket outside it; a second call
		/// finds nothing to remove, because Dictionary.Remove returns false for a missing key.
		/// </summary>
		private void DropClient(Socket socket)
		{
			lock (clientList)
			{
				clientList.Remove(socket);
				buffers.Remove(socket);
			}
			socket.Close();
		}
		
		/// <summary>
		/// Console loop that runs until terminate is set; on each pass it compares the input string
		/// against the clients, kill N, killall, lock and unlock commands.
		/// </summary>
		private void backgroundThread()
		{
			string input;
			while (!terminate)
			{
				input = string.Empty;
				
				if (input == "clients")
				{
					if (clientList.Count == 0)
						continue;
					
					// Clients are numbered from 1 in dictionary enumeration order, the same order
					// kill N walks.
					int i = 0;
					foreach (var pair in clientList)
					{
						i++;
						Client client = pair.Value;
						Debug.Log(string.Format("Client #{0} (From: {1}:{2}, ECurrentState: {3}, Connection time: {4})", i, client.remoteEndPoint.Address.ToString(), client.remoteEndPoint.Port,
				          	client.clientState, client.connectedAt));
					}
				}
				if (input.StartsWith("kill"))
				{
					string[] splittedInput = input.Split(' ');
					
					int clientNum = 0;
					try
					{
						// Expects "kill N"; if the number is missing, splittedInput[1] throws
						// IndexOutOfRangeException and the catch reports an invalid client number.
						if (int.TryParse(splittedInput[1], out clientNum) && clientNum >= clientList.Keys.Count)
						{
							int i = 0;
							// A copied key array is needed because entries are removed from
							// clientList inside the loop; changing a dictionary while enumerating
							// it throws.
							foreach (var socket in clientList.Keys.ToArray())
							{
								i++;
								if (i == clientNum)
								{
									socket.Shutdown(SocketShutdown.Both);
									socket.Close();
									clientList.Remove(socket);
									Debug.Log("Client has been disconnected and cleared up.");
								}
							}
						}
						else
						{
							Debug.Log("Could not kick client: invalid client number specified.");
						}
					}
					catch
					{
						Debug.Log("Could not kick client: invalid client number specified.");
					}
				}
				if (input == "killall")
				{
					int killedClients = 0;
					
					// Iterates over a key copy for the same reason: each socket is removed from
					// clientList inside the loop.
					foreach (var socket in clientList.Keys.ToArray())
					{
						socket.Shutdown(SocketShutdown.Both);
						socket.Close();
						clientList.Remove(socket);
						killedClients++;
					}
					
					string returnText = string.Format("{0} clients have been disconnected and cleared up.", killedClients);
					Debug.Log(returnText);
				}
				if (input == "lock")
				{
					newClients = false;
					Debug.Log("Refusing new connections.");
				}
				if (input == "unlock")
				{
					newClients = true;
					Debug.Log("Accepting new connections.");
				}
			}
		}
		
		/// <summary>
		/// Completes one accept, registers the client, sends the banner and password prompt, then
		/// starts the next accept. When new connections are locked or the server is terminating, it
		/// returns before EndAccept and without a new BeginAccept, so the chain stops until
		/// ReceiveData starts another accept on a disconnect.
		/// </summary>
		private void AcceptConnection(IAsyncResult result)
		{
			if (!newClients || terminate)
				return;
			
			Socket listener = (Socket)result.AsyncState;
			Socket client = listener.EndAccept(result);		
			// Clients start as NotLogged and move to Logging once the prompt is queued;
			// HandleCommand checks the password only in the Logging state.
			Client newClient = new Client((IPEndPoint)client.RemoteEndPoint, DateTime.Now, EClientState.NotLogged);
			lock (clientList)
			{
				// Both entries are added inside one lock, so other threads never see a client
				// without its buffer; Add throws on a duplicate key.
				clientList.Add(client, newClient);
				buffers.Add(client, new byte[dataSize]);
			}
			
			Debug.Log("Client connected. (From: " + string.Format("{0}:{1}", newClient.remoteEndPoint.Address.ToString(), newClient.remoteEndPoint.Port) + ")");
			
			//Send initial packet to client.
			string reply = "-- TELNET TEST SERVER --\n\r\n\r";
			reply += "Please input your password:\n\r";
			newClient.clientState = EClientState.Logging;
			
			Byte[] byteData = System.Text.Encoding.ASCII.GetBytes(reply);
			// The client's first receive is started by SendData when this send completes, not
			// here.
			client.BeginSend(byteData, 0, byteData.Length, 0, new AsyncCallback(SendData), client);
			
			serverSocket.BeginAccept( new AsyncCallback(AcceptConnection), serverSocket);
		}
		
		/// <summary>
		/// Completion handler for every send: it finishes the send and starts the next receive into
		/// the client's own buffer, which is how reading resumes after each reply.
		/// </summary>
		private void SendData(IAsyncResult result)
		{			
			try
			{
				Socket clientSocket = (Socket)result.AsyncState;
				clientSocket.EndSend(result);
				clientSocket.BeginReceive( GetBuffer(clientSocket), 0, dataSize, 0, new AsyncCallback( ReceiveData ), clientSocket );
			}
			catch { DropClient((Socket)result.AsyncState); };
		}
		
		
		/// <summary>
		/// Handles one chunk of input, logs it as hex, then classifies it: a '.' plus CR with
		/// nothing buffered, text ending in CR LF, a leading backspace, a leading DEL, or ordinary
		/// text that is appended to commandIssued.
		/// </summary>
		private void ReceiveData(IAsyncResult result)
		{
			try
			{
				Socket clientSocket = (Socket)result.AsyncState;
				
				Client client;
				lock (clientList) clientList.TryGetValue(clientSocket, out client);
				byte[] data = GetBuffer(clientSocket);
				
				// EndReceive returns 0 when the peer has closed the connection.
				int iRx = clientSocket.EndReceive(result);
				if (iRx == 0)
				{
					clientSocket.Close();
					lock (clientList)
					{
						clientList.Remove(clientSocket);
						buffers.Remove(clientSocket);
					}
					// Starting an accept here also restarts the chain after AcceptConnection has
					// stopped it.
					serverSocket.BeginAccept(new AsyncCallback(AcceptConnection), serverSocket);
					Debug.Log("Client disconnected. (From: " + string.Format("{0}:{1}", client.remoteEndPoint.Address.ToString(), client.remoteEndPoint.Port) + ")");
					return;
				}
				
				// Only the iRx received bytes are logged; for example, "ab" followed by CR LF
				// prints as 61-62-0D-0A.
				string content = string.Format("Received '{0}' (From: {1}:{2})", BitConverter.ToString(data, 0, iRx), client.remoteEndPoint.Address.ToString(), client.remoteEndPoint.Port);
				Debug.Log(content);
				
				//Handle command:
				if (data[0] == 46 && data[1] == 13 && client.commandIssued.Length == 0)
				{
					// Reached for '.' (46) followed by CR (13) while nothing is buffered, so the
					// command passed on is the empty string.
					string cmd = client.commandIssued;
					Debug.Log(string.Format("Received '{0}' while EClientStatus '{1}' (From: {2}:{3})", cmd, client.clientState, client.remoteEndPoint.Address.ToString(), client.remoteEndPoint.Port));
					client.commandIssued = string.Empty;
					
					// The reply begins with the ANSI escapes ESC[1J (erase from screen start to
					// cursor) and ESC[H (cursor home), followed by HandleCommand's text; trailing
					// CR and LF are trimmed from the command first.
					byte[] byteData = System.Text.Encoding.ASCII.GetBytes("\x1B[1J\x1B[H" + HandleCommand(clientSocket, cmd.TrimEnd(new char[] { '\r', '\n' })));
					clientSocket.BeginSend(byteData, 0, byteData.Length, 0, new AsyncCallback(SendData), clientSocket);
				}
				else if (iRx >= 2 && data[iRx - 2] == 13 && data[iRx - 1] == 10) //ENTER
				{
					// Example: typing "te", then a chunk "st\r\n", leaves "te" buffered and
					// produces "test\r\n", which is trimmed to "test" before HandleCommand.
					string cmd = client.commandIssued + System.Text.Encoding.ASCII.GetString(data, 0, iRx);
					Debug.Log(string.Format("Received '{0}' (From: {1}:{2}", cmd, client.remoteEndPoint.Address.ToString(), client.remoteEndPoint.Port));
					client.commandIssued = string.Empty;
					
					byte[] byteData = System.Text.Encoding.ASCII.GetBytes("\x1B[1J\x1B[H" + HandleCommand(clientSocket, cmd.TrimEnd(new char[] { '\r', '\n' })));
					clientSocket.BeginSend(byteData, 0, byteData.Length, 0, new AsyncCallback(SendData), clientSocket);
				}
				else if (data[0] == 8) //BACKSPACE
				{
					if (client.commandIssued.Length > 0)
					{
						// Removes the last buffered character and sends a space and a backspace,
						// so the terminal overwrites that character and steps back.
						client.commandIssued = client.commandIssued.Substring(0, client.commandIssued.Length - 1);
						byte[] byteData = System.Text.Encoding.ASCII.GetBytes(" \b");
						clientSocket.BeginSend(byteData, 0, byteData.Length, 0, new AsyncCallback(SendData), clientSocket);
					}
					else
					{
						// With nothing to erase, no reply is sent; the server just waits for more
						// input.
						clientSocket.BeginReceive( data, 0, dataSize, 0, new AsyncCallback(ReceiveData), clientSocket );
					}
				}
				else if (data[0] == 127) //DELETE
				{
					// DEL input is ignored and the next receive is started.
					clientSocket.BeginReceive( data, 0, dataSize, 0, new AsyncCallback(ReceiveData), clientSocket );
				}
				else
				{
					// Text without a trailing CR LF builds up across receives until Enter arrives.
					client.commandIssued += System.Text.Encoding.ASCII.GetString(data, 0, iRx);
					clientSocket.BeginReceive( data, 0, dataSize, 0, new AsyncCallback(ReceiveData), clientSocket );
				}
			}
			catch { DropClient((Socket)result.AsyncState); };
		}
		
		/// <summary>
		/// Builds the reply text, which always starts with the banner and a " &gt;" prompt, and
		/// advances the login state. In the Logging state, a case-sensitive ordinal comparison with
		/// the expected password moves the client to LoggedIn. In the LoggedIn state, each
		/// recognised name is passed unchanged to CommandAction. A client in any other state gets
		/// only the banner.
		/// </summary>
		private string HandleCommand(Socket clientSocket, string Input)
		{
			string returnString = "-- TELNET TEST SERVER --\n\r\n\r >";
			Client client;
			// If the socket was already removed, client is null and the next line throws;
			// ReceiveData's catch then drops the client.
			lock (clientList) clientList.TryGetValue(clientSocket, out client);
			
			if (client.clientState == EClientState.Logging) //LOGIN
			{
				if (string.Equals(Input, "PASSWORD_PLACEHOLDER", StringComparison.Ordinal))
				{
					Debug.Log("Client has logged in (correct password), marking as logged...");
					client.clientState = EClientState.LoggedIn;
					returnString += "Logged successfully.\n\r";
				}
				else
				{
					Debug.Log("Client login failed (incorrect password).");
					returnString += "Incorrect password. Please input your password: ";
				}
			}
			else if (client.clientState == EClientState.LoggedIn) //LOGGED
			{
				// Names are matched exactly and are case-sensitive; "test" only returns a
				// greeting, and "getrekt" returns the bare prompt.
				if (Input == "test")
				{
					returnString += "Hello there.\n\r";
				}
				else if (Input == "getrekt")
				{
					return returnString;
				}
				else if (Input == "SignIn")
				{
					// CommandAction must be set before these commands arrive; any exception from
					// it propagates to ReceiveData, which drops the client.
					CommandAction.Invoke("SignIn");
					Debug.Log("123456");
				}
				else if (Input == "SignOut")
				{
					CommandAction.Invoke("SignOut");
				}
				else if (Input == "Award01")
				{
					CommandAction.Invoke("Award01");
				}
				else if (Input == "Award02")
				{
					CommandAction.Invoke("Award02");
				}
				else if (Input == "Award03")
				{
					CommandAction.Invoke("Award03");
				}
				else if (Input == "Award04")
				{
					CommandAction.Invoke("Award04");
				}
				else if (Input == "Award05")
				{
					CommandAction.Invoke("Award05");
				}
				else if (Input == "Award06")
				{
					CommandAction.Invoke("Award06");
				}
				else if (Input == "Award07")
				{
					CommandAction.Invoke("Award07");
				}
				else if (Input == "Award08")
				{
					CommandAction.Invoke("Award08");
				}
				else if (Input == "Award09")
				{
					CommandAction.Invoke("Award09");
				}
				else if (Input == "Award10")
				{
					CommandAction.Invoke("Award10");
				}
				else if (Input == "Award11")
				{
					CommandAction.Invoke("Award11");
				}
				else if (Input == "Award12")
				{
					CommandAction.Invoke("Award12");
				}
				else if (Input == "Award13")
				{
					CommandAction.Invoke("Award13");
				}
				else if (Input == "Award14")
				{
					CommandAction.Invoke("Award14");
				}
				else if (Input == "Award15")
				{
					CommandAction.Invoke("Award15");
				}
				else if (Input == "Show01")
				{
					CommandAction.Invoke("Show01");
				}
				else if (Input == "Show02")
				{
					CommandAction.Invoke("Show02");
				}
				else if (Input == "Save")
				{
					CommandAction.Invoke("Save");
				}
				else if (Input == "Load")
				{
					CommandAction.Invoke("Load");
				}
				else if (Input == "ResetLocalSave")
				{
					CommandAction.Invoke("ResetLocalSave");
				}
				else if (Input == "ResetCloudSave")
				{
					CommandAction.Invoke("ResetCloudSave");
				}
				else
				{
					returnString += "Please enter a valid command:\n\r";
				}
			}
			
			return returnString;
			
		}
	}
}
