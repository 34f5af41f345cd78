// Stand-in for the game's server: command-line start of the in-process Server.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(url)) url = "http://127.0.0.1:8765";
            string data = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
            using (var server = new Server(new Uri(url).Port, string.IsNullOrEmpty(data) ? null : data))
            {
                server.Start();
                Console.WriteLine(server.Url);
                var done = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
                new Thread(() => { try { if (Console.ReadLine() != null) done.Set(); } catch (Exception) { } }) { IsBackground = true }.Start();
                done.Wait();
            }
        }
    }
}
