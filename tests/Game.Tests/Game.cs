using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One game, started the way the host starts it (same scene code, server stand-in in-process
    /// on its own copy of the data), driven in simulated time.
    /// </summary>
    public sealed class TestGame : IDisposable
    {
        public GameServer.Server Server;
        public readonly string DataDir;

        /// <summary>
        /// A game on a new device, or, given the folder of an earlier game's device, a second start
        /// on that device.
        /// </summary>
        public TestGame(Action<string> editServerData = null, string deviceOf = null)
        {
            DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            if (deviceOf != null) Copy(Path.Combine(deviceOf, "device"), Path.Combine(DataDir, "device"));
            string serverData = Path.Combine(DataDir, "server");
            Copy(Path.Combine(AppContext.BaseDirectory, "ServerData"), serverData);
            if (editServerData != null) editServerData(serverData);
            Server = new GameServer.Server(0, serverData);
            Server.Start();
            Environment.SetEnvironmentVariable(BuildData.ServerUrlSetting, Server.Url);
            EngineLoop.Reset();
            EngineLoop.DataFolder = Path.Combine(DataDir, "device");
            ClearStatics();
            Host.Scene.Build();
        }

        /// <summary>
        /// Runs frames of 0.1 s until the condition holds; fails after the given simulated time.
        /// </summary>
        public void RunUntil(Func<bool> condition, float seconds = 30f)
        {
            for (float t = 0; t < seconds; t += 0.1f)
            {
                if (condition()) return;
                Frame();
            }
            Assert.Fail("Timed out; screen:\n" + Host.Screen.Describe());
        }

        public void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += 0.1f)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame of 0.1 s, after the replies to the requests already sent have arrived: game
        /// time does not run on while the server answers.
        /// </summary>
        private static void Frame()
        {
            System.Threading.SpinWait.SpinUntil(() => EngineLoop.RequestsInFlight <= 0, 10000);
            EngineLoop.Frame(0.1f);
        }

        /// <summary>
        /// Logs in as a guest, as a player would, and waits until the main screen is up with its
        /// fishery's boosts loaded.
        /// </summary>
        public MainScreenWindow LogInAsGuest()
        {
            RunUntil(() => Top<LoginMainWindow>() != null);
            Do("click btnLogin");
            RunUntil(() => Top<MainScreenWindow>() != null && _.GetSystem<BuffsSystem>().enabled);
            Run(0.5f);
            return Top<MainScreenWindow>();
        }

        /// <summary>
        /// Logs in with one of the server's accounts (all have the password fish123), as a player
        /// would, and waits until the main screen is up with its fishery's boosts loaded.
        /// </summary>
        public MainScreenWindow LogInAs(string login)
        {
            RunUntil(() => Top<LoginMainWindow>() != null);
            Do("click btnLoginSA", "type inputLogin " + login, "type inputPassword fish123", "click btnLogin");
            RunUntil(() => Top<MainScreenWindow>() != null && _.GetSystem<BuffsSystem>().enabled);
            Run(0.5f);
            return Top<MainScreenWindow>();
        }

        /// <summary>
        /// An edit of one of the server's data files, for a game's editServerData.
        /// </summary>
        public static Action<string> EditData(string file, Action<JsonObject> change)
        {
            return dir =>
            {
                string path = Path.Combine(dir, file);
                JsonObject data = (JsonObject)JsonNode.Parse(File.ReadAllText(path));
                change(data);
                File.WriteAllText(path, data.ToJsonString());
            };
        }

        /// <summary>
        /// From now on the server's clock runs with the game's simulated time, so that what runs by
        /// it (boosts, quests, tournaments, events, rooms) ends within a test.
        /// </summary>
        public void RunServerOnGameTime()
        {
            // From a whole second, so that the server's seconds turn with the game's.
            DateTimeOffset start = DateTimeOffset.FromUnixTimeSeconds(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            Server.Clock = () => start.AddSeconds(Time.realtimeSinceStartup);
        }

        public T Top<T>() where T : WindowComponent
        {
            return Host.Screen.Top as T;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Server.Dispose();
        }

        /// <summary>
        /// The server goes down and comes back on the same address with its data reloaded, so the
        /// sessions it gave out are gone.
        /// </summary>
        public void RestartServer()
        {
            int port = new Uri(Server.Url).Port;
            Server.Dispose();
            Server = new GameServer.Server(port, Path.Combine(DataDir, "server"));
            Server.Start();
        }

        /// <summary>
        /// Types into the inputs and clicks, as a player would.
        /// </summary>
        public void Do(params string[] commands)
        {
            foreach (string command in commands) Host.Screen.Execute(command, Run);
        }

        private static readonly System.Collections.Generic.Dictionary<FieldInfo, object> InitialDelegates = new System.Collections.Generic.Dictionary<FieldInfo, object>();

        /// <summary>
        /// A new process would start with the game's static state empty; the tests share one
        /// process, so the static events and the global access point are cleared between games.
        /// </summary>
        private static void ClearStatics()
        {
            foreach (Type type in typeof(_).Assembly.GetTypes().Append(typeof(Application)))
            {
                if (type.IsGenericTypeDefinition) continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly && !field.IsLiteral)
                    {
                        // A delegate field that is no event keeps the value its initializer gave it
                        // (ClubSystem's reply handlers), as a new process would have it.
                        if (type.GetEvent(field.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) == null && !InitialDelegates.ContainsKey(field))
                            InitialDelegates[field] = field.GetValue(null);
                        field.SetValue(null, null);
                        if (InitialDelegates.ContainsKey(field))
                            field.SetValue(null, InitialDelegates[field]);
                    }
                }
            }
            LoginSystem.GuestPlatform.reset();
            LoginSystem.StandalonePlatform.reset();
            LoginSystem.FacebookPlatform.reset();
            // The profiles that an earlier game looked up.
            typeof(LoginSystem).GetField("profileCache", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Collections.Generic.List<SocialPlayerProfile>());
            _.IsInitialized = false;
            _.SessionId = null;
            _.InitialData = null;
            MainScreenMode.current = null;
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
