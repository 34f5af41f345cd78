// The start: runs the server stand-in unless a setting names a server, builds the scene and runs
// the frame loop in real time, reading commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Starts an in-process game server unless the server URL setting is already set, then builds
    /// the scene and drives engine frames against a stopwatch in real time. A background thread
    /// copies standard-input lines into a blocking queue. The main loop waits up to 16 ms for a
    /// command and runs one frame whenever none arrives, so the game keeps moving while idle. It
    /// stops when Screen.Execute returns null.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameServer.Server server = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(BuildData.ServerUrlSetting)))
            {
                server = new GameServer.Server(0, Environment.GetEnvironmentVariable("GAME_SERVER_DATA"));
                server.Start();
                // Publishing the URL through the same variable lets later reads of the setting in
                // this process find this server.
                Environment.SetEnvironmentVariable(BuildData.ServerUrlSetting, server.Url);
            }
            Console.WriteLine("server: " + Environment.GetEnvironmentVariable(BuildData.ServerUrlSetting));

            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                // End of input becomes a quit command, so the main loop ends instead of idling
                // forever.
                commands.Add("quit");
            }) { IsBackground = true };

            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            // Each frame's delta is the time since the previous frame. With 0 seconds the do-while
            // still runs exactly one frame.
            Action<float> run = seconds =>
            {
                double until = clock.Elapsed.TotalSeconds + seconds;
                do
                {
                    double now = clock.Elapsed.TotalSeconds;
                    // On the first frame, last is 0, so the delta is the time since the stopwatch
                    // started.
                    EngineLoop.Frame((float) (now - last));
                    last = now;
                    Thread.Sleep(16);
                } while (clock.Elapsed.TotalSeconds < until);
            };

            Scene.Build();
            run(2f);
            Console.WriteLine(Screen.Describe());
            reader.Start();
            while (true)
            {
                string command;
                if (!commands.TryTake(out command, 16))
                {
                    run(0f);
                    continue;
                }
                Console.WriteLine("> " + command);
                string answer = Screen.Execute(command, run);
                if (answer == null) break;
                Console.WriteLine(answer);
            }
            // Only a server this process started is disposed.
            if (server != null) server.Dispose();
            return 0;
        }
    }
}
