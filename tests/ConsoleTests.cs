using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

/// <summary>
/// The debug console as the start places it, driven by typed keys; its commands' parameters; and
/// the telnet test server over a loopback socket.
/// </summary>
public class ConsoleTests : IDisposable
{
	private DebugConsole _console;

	public ConsoleTests()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "console-tests-" + Guid.NewGuid().ToString("N")));
		EngineLoop.Reset();
	}

	// Boots the game as the start does, and finds the console it placed.
	private void StartGame()
	{
		Host.Boot.Start();
		EngineLoop.Step(10);
		_console = UnityEngine.Object.FindObjectOfType<DebugConsole>();
	}

	public void Dispose()
	{
		GodModeConsoleCommand.IsInGodMode = false;
		EngineLoop.Reset();
	}

	private static void Type(string text)
	{
		InputFeed.Type(text);
		EngineLoop.Step();
	}

	private static void Press(KeyCode key)
	{
		InputFeed.Press(key);
		EngineLoop.Step();
		InputFeed.Release(key);
		EngineLoop.Step();
	}

	// A line is typed, then Return in a frame of its own: the console drops whatever is typed in
	// the frame of the Return.
	private static void Enter(string line)
	{
		Type(line);
		Type("\n");
	}

	private void Open()
	{
		StartGame();
		Assert.NotNull(_console);
		Type("`");
		Assert.True(_console.Visible);
	}

	// The console's keys (Tab, the arrows) are read through its input context, which is valid only
	// while a level is being played (GameManager.inGame, as LTUser declares it).
	private static void InALevel()
	{
		GameManager.Instance.inGame = true;
	}

	private string Output
	{
		get { return _console.OutputPanel.Text; }
	}

	#region The debug console

	[Fact]
	public void BackquoteTogglesTheConsole()
	{
		StartGame();
		Assert.False(_console.Visible);
		Assert.False(_console.ConsoleUIRoot.activeSelf);

		Type("`");
		Assert.True(_console.Visible);
		Assert.True(_console.ConsoleUIRoot.activeSelf);

		Type("`");
		Assert.False(_console.Visible);
	}

	[Fact]
	public void HelpListsTheRegisteredCommands()
	{
		Open();
		Enter("help");

		foreach (string name in new[] { "help", "vanquish", "adddeliciousness", "openlevel", "levels", "setcoverage", "resetsave",
			"filmmodetoggle", "debuglabeltoggle", "godmodetoggle", "resetsteamstatsandachievements", "infinitegriptoggle", "flipx",
			"flipy", "collectall", "collectcheese", "deletesave", "setlocalizationtestmode", "setlocale", "triggerepiloguecutscene" })
		{
			Assert.Contains("\n" + name + "\n", Output + "\n");
		}
		Assert.EndsWith("\nOK.", Output);
	}

	[Fact]
	public void ACommandRunsAndPrintsItsResult()
	{
		Open();
		Enter("GodModeToggle");

		Assert.True(GodModeConsoleCommand.IsInGodMode);
		Assert.EndsWith("\nOK." + Environment.NewLine + "God Mode is on", Output);
		Assert.Equal(string.Empty, _console.InputPanel.Text);
	}

	[Fact]
	public void ARequiredAndAnOptionalParameterAreParsed()
	{
		Open();
		Enter("help godmodetoggle");
		Assert.EndsWith("\nNo help available for command 'godmodetoggle'.\n\nOK.", Output);

		Enter("setlocalizationtestmode nosuchmode");
		Assert.Contains("\nCommand Failed." + Environment.NewLine + "Invalid parameter \"nosuchmode\", valid values are ", Output);
	}

	[Fact]
	public void AMissingOrBadParameterIsAnInvalidParameter()
	{
		Open();
		Enter("setcoverage");
		Assert.EndsWith("\nInvalid parameters.", Output);

		Enter("adddeliciousness lots");
		Assert.EndsWith("\nInvalid parameters.\n\nInvalid parameters.", Output);
	}

	[Fact]
	public void AnUnknownNameIsNotRecognised()
	{
		Open();
		Enter("fly away");

		Assert.EndsWith("\nCommand not recognised.", Output);
	}

	[Fact]
	public void TabCompletesAPartialName()
	{
		Open();
		InALevel();
		Type("godmo");
		// The console lists the matches on the frame after the text arrives.
		EngineLoop.Step();
		Assert.Equal("godmodetoggle", _console.AutoCompletePanel.Text);

		Press(KeyCode.Tab);
		Assert.Equal("godmodetoggle", _console.InputPanel.Text);
	}

	[Fact]
	public void TheArrowsWalkTheHistory()
	{
		Open();
		InALevel();
		Enter("help");
		Enter("GodModeToggle");

		Press(KeyCode.UpArrow);
		Assert.Equal("GodModeToggle", _console.InputPanel.Text);
		Press(KeyCode.UpArrow);
		Assert.Equal("help", _console.InputPanel.Text);
		Press(KeyCode.DownArrow);
		Assert.Equal("GodModeToggle", _console.InputPanel.Text);
	}

	#endregion

	#region Command parameters

	[Fact]
	public void TheParserReadsRequiredAndOptionalArguments()
	{
		var parser = new CommandParameterParser();
		parser.DefineArg(0, "venue", typeof(string), true);
		parser.DefineArg(1, "count", typeof(int), false);

		CommandParameters parameters;
		Assert.True(parser.Parse(new List<string> { "kitchen", "3" }, out parameters));
		Assert.Equal("kitchen", parameters["venue"].ValueAs<string>());
		Assert.Equal(3, parameters["count"].ValueAs<int>());

		Assert.True(parser.Parse(new List<string> { "kitchen" }, out parameters));
		Assert.Equal(7, parameters.TryGet("count", 7));

		// A missing required argument and one of the wrong type both fail the parse.
		Assert.False(parser.Parse(new List<string>(), out parameters));
		Assert.False(parser.Parse(new List<string> { "kitchen", "three" }, out parameters));
	}

	[Fact]
	public void SetLocaleRunsWithItsParameterAndAnswersAMissingOneAsInvalid()
	{
		var service = new LocalizationService();
		GameServices.Register(service);
		try
		{
			RunSetLocale(service);
		}
		finally
		{
			GameServices.UnRegister(service);
		}
	}

	private static void RunSetLocale(LocalizationService service)
	{

		ConsoleCommandResult result = new SetLocale().Execute(new List<string> { "fr" });
		Assert.Equal(ConsoleCommandResultTypes.Succeeded, result.Result);
		Assert.Equal(LocalizationService.Locale.fr, service.CurrentLocale);

		result = new SetLocale().Execute(new List<string> { "xx" });
		Assert.Equal(ConsoleCommandResultTypes.Failed, result.Result);
		Assert.StartsWith("Invalid parameter \"xx\", valid values are \"en\", \"fr\"", result.Message);

		// MissingParameterException is never thrown: a missing parameter fails the parse.
		result = new SetLocale().Execute(new List<string>());
		Assert.Equal(ConsoleCommandResultTypes.InvalidParameters, result.Result);
		Assert.Equal(LocalizationService.Locale.fr, service.CurrentLocale);
	}

	#endregion

	#region The telnet test server

	// The server class is internal to the game; the test drives it as the start's component does.
	[Fact]
	public void TheTelnetServerLogsInAndRunsACommand()
	{
		Type serverType = typeof(TelnetServer.EClientState).Assembly.GetType("TelnetServer.Server");
		object server = Activator.CreateInstance(serverType);
		var received = new List<string>();
		serverType.GetField("CommandAction").SetValue(server, (Action<string>)(command => { lock (received) received.Add(command); }));
		serverType.GetMethod("Init").Invoke(server, null);
		try
		{
			using (var client = new TcpClient("127.0.0.1", 2023))
			{
				NetworkStream stream = client.GetStream();
				stream.ReadTimeout = 5000;
				Assert.Contains("Please input your password:", Read(stream));

				Assert.Contains("Incorrect password.", Send(stream, "guess"));
				// A client in line mode sends the line and its end in one packet.
				stream.Write(Encoding.ASCII.GetBytes("PASSWORD_PLACEHOLDER\r\n"));
				Assert.Contains("Logged successfully.", Read(stream));
				Assert.Contains("Hello there.", Send(stream, "test"));
				Assert.Contains("Please enter a valid command:", Send(stream, "nonsense"));
				Send(stream, "Save");
			}
		}
		finally
		{
			serverType.GetMethod("Terminate").Invoke(server, null);
		}
		Assert.Equal(new[] { "Save" }, received);
	}

	// A client in character mode: the text, then the line end in a packet of its own.
	private static string Send(NetworkStream stream, string line)
	{
		stream.Write(Encoding.ASCII.GetBytes(line));
		Thread.Sleep(100);
		stream.Write(Encoding.ASCII.GetBytes("\r\n"));
		return Read(stream);
	}

	private static string Read(NetworkStream stream)
	{
		var buffer = new byte[1024];
		int count = stream.Read(buffer, 0, buffer.Length);
		return Encoding.ASCII.GetString(buffer, 0, count);
	}

	#endregion
}
