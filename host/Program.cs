using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.Internal;

namespace Host
{
    /// <summary>
    /// Starts the game: boots the persistent scene, then runs frames at 60 a second of real time and types
    /// standard input into the game. A line is typed as text (with its keys pressed) and Return is pressed on the
    /// frame after; a line ending in "{Name}" presses the key of that KeyCode name instead of Return (a line "{Name}"
    /// types no text; "{Name*N}" holds it for N frames; "{None}" presses none), and each line's last key is let go for a
    /// frame before the next line. When input ends it runs two more seconds and exits (sooner if the game quits).
    /// </summary>
    public static class Program
    {
        private const double FrameSeconds = 1.0 / 60.0;

        /// <summary>
        /// What to feed on each of the coming frames, one entry a frame.
        /// </summary>
        private static readonly Queue<Action> Frames = new Queue<Action>();

        public static int Main(string[] args)
        {
            Boot.Start();
            // The telnet test server (port 2023) is a debug object a build places when asked for.
            TelnetServer.TelnetTestServer telnet = null;
            if (Array.IndexOf(args, "--telnet") >= 0)
            {
                telnet = new GameObject("Telnet Test Server").AddComponent<TelnetServer.TelnetTestServer>();
            }

            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            var clock = Stopwatch.StartNew();
            long frame = 0;
            double? endAt = null;
            while ((endAt == null || clock.Elapsed.TotalSeconds < endAt.Value) && !EngineLoop.QuitRequested)
            {
                string line;
                if (Frames.Count == 0 && lines.TryTake(out line))
                {
                    Feed(line);
                }
                else if (endAt == null && Frames.Count == 0 && lines.IsCompleted)
                {
                    endAt = clock.Elapsed.TotalSeconds + 2.0;
                }
                Step();
                frame++;

                var wait = frame * FrameSeconds - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
            if (telnet != null)
            {
                telnet.StopServer();
            }
            return 0;
        }

        private static readonly ConsoleScreen Screen = new ConsoleScreen();

        /// <summary>
        /// Runs one frame, with the next queued frame of input, and shows what the console printed.
        /// </summary>
        public static void Step()
        {
            if (Frames.Count > 0)
            {
                Frames.Dequeue()();
            }
            EngineLoop.Step();
            Screen.Show(Boot.Console);
        }

        /// <summary>
        /// Queues one line of input for the coming frames: its text typed on one frame, then on the next its last key
        /// ("{Name}" at the end of the line, else Return) tapped, or held down for N frames ("{Name*N}"), then a frame with
        /// that key let go. "{None}" presses no key: a line "{None*N}" is N frames with no key.
        /// </summary>
        public static void Feed(string line)
        {
            KeyCode key;
            int frames;
            int open = line.LastIndexOf('{');
            var name = open >= 0 && line.Length - open > 2 && line.EndsWith("}") ? line.Substring(open + 1, line.Length - open - 2) : null;
            int star = name == null ? -1 : name.IndexOf('*');
            if (star > 0 && int.TryParse(name.Substring(star + 1), out frames) && frames > 0)
            {
                name = name.Substring(0, star);
            }
            else
            {
                frames = 1;
            }
            if (name != null && Enum.TryParse(name, true, out key))
            {
                line = line.Substring(0, open);
            }
            else
            {
                key = KeyCode.Return;
            }
            if (line.Length > 0)
            {
                Frames.Enqueue(() =>
                {
                    InputFeed.Type(line);
                    foreach (var c in line)
                    {
                        KeyCode typed;
                        if (KeyOf(c, out typed))
                        {
                            InputFeed.Tap(typed);
                        }
                    }
                });
            }
            if (key == KeyCode.None)
            {
                // No key: that many frames with no key.
                for (int frame = 0; frame < frames; frame++)
                {
                    Frames.Enqueue(() => { });
                }
                return;
            }
            Frames.Enqueue(() => InputFeed.Press(key));
            for (int frame = 1; frame < frames; frame++)
            {
                Frames.Enqueue(() => { });
            }
            // Let go for a frame: the same key at the start of the next line is a new press.
            Frames.Enqueue(() => InputFeed.Release(key));
        }

        /// <summary>
        /// The key a typed character is on (letters, digits, space and the punctuation keys).
        /// </summary>
        private static bool KeyOf(char c, out KeyCode key)
        {
            c = char.ToLowerInvariant(c);
            if (c >= 'a' && c <= 'z')
            {
                key = KeyCode.A + (c - 'a');
                return true;
            }
            if (c >= '0' && c <= '9')
            {
                key = KeyCode.Alpha0 + (c - '0');
                return true;
            }
            key = (KeyCode)c;
            return c == ' ' || c == '`' || c == '-' || c == '=' || c == '[' || c == ']' || c == '\\' || c == ';'
                || c == '\'' || c == ',' || c == '.' || c == '/';
        }

        /// <summary>
        /// The screen's part for the debug console: what its output panel gains is written to standard output.
        /// </summary>
        private sealed class ConsoleScreen
        {
            private string _shown = string.Empty;

            public void Show(DebugConsole console)
            {
                if (console == null || console.OutputPanel == null || console.OutputPanel.Text == null)
                {
                    return;
                }
                var text = console.OutputPanel.Text;
                if (text == _shown)
                {
                    return;
                }
                var added = text.StartsWith(_shown, StringComparison.Ordinal) ? text.Substring(_shown.Length) : text;
                _shown = text;
                foreach (var outputLine in added.Split('\n'))
                {
                    if (outputLine.Trim().Length > 0)
                    {
                        Console.Out.WriteLine("console: " + outputLine.TrimEnd('\r'));
                    }
                }
            }
        }
    }
}
