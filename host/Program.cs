using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.Internal;

namespace Host
{
    /// <summary>
    /// Starts the game: boots the persistent scene, then runs frames at 60 a second of real time and types
    /// standard input into the game (a line is typed followed by Return; "{Name}" presses the key of that name).
    /// When input ends it runs two more seconds and exits.
    /// </summary>
    public static class Program
    {
        private const double FrameSeconds = 1.0 / 60.0;

        public static int Main(string[] args)
        {
            Boot.Start();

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
            while (endAt == null || clock.Elapsed.TotalSeconds < endAt.Value)
            {
                string line;
                if (lines.TryTake(out line))
                {
                    Feed(line);
                }
                else if (endAt == null && lines.IsCompleted)
                {
                    endAt = clock.Elapsed.TotalSeconds + 2.0;
                }

                EngineLoop.Step();
                frame++;

                var wait = frame * FrameSeconds - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
            return 0;
        }

        /// <summary>
        /// Types one line of input for the next frame.
        /// </summary>
        public static void Feed(string line)
        {
            KeyCode key;
            if (line.Length > 2 && line[0] == '{' && line[line.Length - 1] == '}'
                && Enum.TryParse(line.Substring(1, line.Length - 2), true, out key))
            {
                InputFeed.Press(key);
                return;
            }
            InputFeed.Type(line + "\n");
        }
    }
}
