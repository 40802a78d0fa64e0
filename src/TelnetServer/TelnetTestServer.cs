/*
 * Runs the telnet test server while this component lives, on the port the server names, and runs
 * the commands that its logged-in clients send through the game's own services. The server calls
 * CommandAction on its socket threads, so the commands are queued there and run here, on the main
 * thread, in Update. StopServer (or destroying the component) terminates the server, whose thread
 * otherwise keeps the process alive.
 */
using System.Collections.Generic;

using Prime31;

using UnityEngine;

using ZenriVik.Server.Auth;

namespace TelnetServer
{
	public class TelnetTestServer : MonoBehaviour
	{
		private const string AwardPrefix = "Award";

		private Server _server;
		private readonly Queue<string> _commands = new Queue<string>();

		protected void Awake()
		{
			DontDestroyOnLoad(gameObject);

			_server = new Server();
			_server.CommandAction = EnqueueCommand;
			_server.Init();
		}

		protected void Update()
		{
			while (true)
			{
				string command;
				lock (_commands)
				{
					if (_commands.Count == 0)
						return;
					command = _commands.Dequeue();
				}
				RunCommand(command);
			}
		}

		protected void OnDestroy()
		{
			StopServer();
		}

		public void StopServer()
		{
			if (_server != null)
			{
				_server.Terminate();
				_server = null;
			}
		}

		private void EnqueueCommand(string command)
		{
			lock (_commands)
			{
				_commands.Enqueue(command);
			}
		}

		/// <summary>
		/// AwardNN unlocks the NN-th achievement, counting from 1 in declaration order.
		/// </summary>
		public static void RunCommand(string command)
		{
			Debug.Log("Telnet command: " + command);

			if (command.StartsWith(AwardPrefix))
			{
				LTAchievements achievement = (LTAchievements)(int.Parse(command.Substring(AwardPrefix.Length)) - 1);
				GameServices.Try<AchievementsService>(service => service.UnlockAchievement(achievement));
				return;
			}

			switch (command)
			{
				case "SignIn":
					global::Server.Remote.Request<GooglePlayAuthenticationService>(service => service.Authenticate(), null);
					break;
				case "SignOut":
					global::Server.Remote.Request<GooglePlayAuthenticationService>(service => service.SignOut(), null);
					break;
				case "Show01":
					PlayGameServices.showAchievements();
					break;
				case "Show02":
					PlayGameServices.showLeaderboards();
					break;
				case "Save":
					LTProgress.Save();
					break;
				case "Load":
					LTProgress.Load();
					break;
				case "ResetLocalSave":
					LTProgress.ResetSave(true, false);
					break;
				case "ResetCloudSave":
					LTProgress.ResetSave(false, true);
					break;
			}
		}
	}
}
