using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

/// <summary>
/// The debug console as the start places it, driven by typed keys, and the telnet test server
/// over a loopback socket.
/// </summary>
public class ConsoleTests : IDisposable
{
	private DebugConsole _console;

	public ConsoleTests()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "console-tests-" + Guid.NewGuid().ToString("N")));
		EngineLoop.Reset();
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
		Type("`");
		Assert.True(_console.Visible);
	}

	private string Output
	{
		get { return _console.OutputPanel.Text; }
	}

	#region The debug console

	[Fact]
	public void BackquoteTogglesTheConsole()
	{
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
		Type("godmo");
		Assert.Equal("godmodetoggle", _console.AutoCompletePanel.Text);

		Press(KeyCode.Tab);
		Assert.Equal("godmodetoggle", _console.InputPanel.Text);
	}

	[Fact]
	public void TheArrowsWalkTheHistory()
	{
		Open();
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

	#region The telnet test server

	[Fact]
	public void TheTelnetServerLogsInAndAnswersACommand()
	{
		var server = new GameObject("Telnet").AddComponent<TelnetServer.TelnetTestServer>();
		try
		{
			using (var client = new TcpClient("127.0.0.1", 2023))
			{
				NetworkStream stream = client.GetStream();
				stream.ReadTimeout = 5000;
				Assert.Contains("Please input your password:", Read(stream));

				Assert.Contains("Incorrect password.", Send(stream, "guess"));
				Assert.Contains("Logged successfully.", Send(stream, "PASSWORD_PLACEHOLDER"));
				Assert.Contains("Hello there.", Send(stream, "test"));
				Assert.Contains("Please enter a valid command:", Send(stream, "nonsense"));
			}
		}
		finally
		{
			server.StopServer();
		}
	}

	// The server handles a line when a received packet starts with CR LF, so the text and the
	// line end go out as two packets.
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
