/*
 * Drives a running TestGame through the settings window and the screens it leads to, then checks
 * the results: saved switches, sound volume, restarts after a language change, logout, mailed
 * problem reports, error reports sent to the test server, the rating prompt on level-up, and the
 * dev-build debug tools. Most tests log in as a guest and open settings through OpenSettings. They
 * then click with game.Do and let game time pass with Run or RunUntil before asserting, because
 * windows open over several frames. Dev-build tests start through StartDevBuild. Tests that need
 * different server data edit its files in the TestGame constructor callback, before the game
 * starts.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The dev-build variable is cleared in finally, so it is set only while the TestGame
        /// constructor runs, even if the constructor throws. Games created later in the same
        /// process therefore do not inherit it.
        /// </summary>
        private static TestGame StartDevBuild(Action<string> editServerData = null)
        {
            Environment.SetEnvironmentVariable(Host.Scene.DevBuildSetting, "1");
            try
            {
                return new TestGame(editServerData);
            }
            finally
            {
                Environment.SetEnvironmentVariable(Host.Scene.DevBuildSetting, null);
            }
        }

        /// <summary>
        /// Waits 0.2 seconds of game time after the click so the window has opened before the
        /// topmost SettingsWindow is fetched.
        /// </summary>
        private static SettingsWindow OpenSettings(TestGame game)
        {
            game.Do("click btnSettings");
            game.Run(0.2f);
            return game.Top<SettingsWindow>();
        }

        /// <summary>
        /// nth counts matching Text elements from 1, as the callers' explicit 1 and 2 show.
        /// </summary>
        private static string Shown(string name, int nth = 1)
        {
            return Host.Screen.Find<Text>(name, nth).text;
        }

        /// <summary>
        /// Judged by the asserts, each switch button is named after the state it currently shows,
        /// and clicking it flips that state. Clicking unitsOff turns imperial units on, and
        /// clicking musicOn turns music off.
        /// </summary>
        [Fact]
        public void SwitchesAreSavedAndMusicSetsTheVolume()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenSettings(game);
                Assert.Equal("Player ID: " + _.GetSystem<LoginSystem>().portalId, Shown("textPlayerID"));
                Assert.NotNull(Host.Screen.Find<Button>("ConnectButton"));

                game.Do("click unitsOff", "click musicOff");
                Assert.True(_.GetSystem<SettingsSystem>().UseImperial);
                // The switch is also persisted, as integer 1 under the same key that
                // SharedCodeTests passes to ChangeSetting.
                Assert.Equal(1, PlayerPrefs.GetInt("use_imperial"));
                Assert.NotNull(Host.Screen.Find<Button>("unitsOn"));
                // With music on, every sound source is at full volume. Turning music off below
                // must drop all of them to 0.
                Assert.All(_.GetSystem<SoundSystem>().sources, source => Assert.Equal(1f, source.volume));

                game.Do("click musicOn");
                Assert.False(_.GetSystem<SettingsSystem>().MusicEnabled);
                Assert.All(_.GetSystem<SoundSystem>().sources, source => Assert.Equal(0f, source.volume));
            }
        }

        /// <summary>
        /// The list's first entry is Polski and its second is Deutsch, and the click index matches
        /// the nth used to read the name. Choosing Polish brings the login window back with Polish
        /// text. Choosing German sets CurrentLang to "de", but the login text stays English, which
        /// is the fallback the test name describes.
        /// </summary>
        [Fact]
        public void ChosenLanguageRestartsTheGameInItAndOneWithoutTextsFallsBackToEnglish()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenSettings(game);
                game.Do("click btnLanguage");
                game.Run(0.2f);
                Assert.Equal("Polski", Shown("textName", 1));
                game.Do("click LanguagesCategory(Clone) 1");
                // The restart is seen as the login window returning, so the player must log in
                // again before settings can be reopened.
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                Assert.Equal("Graj jako gość", Shown("textGuest"));

                game.LogInAsGuest();
                OpenSettings(game);
                Assert.Equal("PL", Shown("textLanguage"));
                game.Do("click btnLanguage");
                game.Run(0.2f);
                Assert.Equal("Deutsch", Shown("textName", 2));
                game.Do("click LanguagesCategory(Clone) 2");
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                Assert.Equal("Play as guest", Shown("textGuest"));
                Assert.Equal("de", _.GetSystem<SettingsSystem>().CurrentLang);
            }
        }

        [Fact]
        public void LogOutReturnsToTheLoginWindow()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenSettings(game);
                System.Collections.Generic.List<string> exceptions = new System.Collections.Generic.List<string>();
                // The listener collects exceptions raised while the main screen is torn down. The
                // extra second of running after the login window appears gives late exceptions
                // time to be logged.
                Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception) exceptions.Add(message); };
                game.Do("click btnLogout");
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                game.Run(1f);
                Assert.False(_.GetSystem<LoginSystem>().IsLoggedIn);
                Assert.Null(_.WindowsManager.GetWindow<MainScreenWindow>());
                Assert.Empty(exceptions);
            }
        }

        /// <summary>
        /// A non-log file is written into the logs folder first, to check that only the day's log
        /// file goes into the zip.
        /// </summary>
        [Fact]
        public void ReportMailsTheDailyLogFilesZipped()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                File.WriteAllText(Path.Combine(Application.persistentDataPath, "logs", "notes.txt"), "not a log");
                OpenSettings(game);
                game.Do("click btnReport");

                // MailTo.Sent records the mails the game sends, so the last one is the report just
                // triggered.
                MailTo.Mail mail = MailTo.Sent.Last();
                Assert.Equal("Problem report", mail.subject);
                Assert.Contains("UUID: " + _.GetSystem<LoginSystem>().portalId, mail.body);
                using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(mail.attachmentPath))
                {
                    // The single entry is named after the local date in year_month_day form plus
                    // ".log". The text file written above must not be in the archive.
                    Assert.Equal(new[] { DateTime.Now.ToString("yyyy_MM_dd") + ".log" }, zip.EntryFileNames.ToArray());
                }
            }
        }

        /// <summary>
        /// In a dev build a logged error opens a ReportWindow that shows the message with a report
        /// button. After 1.1 seconds exactly one report has reached the server. The message is
        /// altered on the way: "a/b'c" arrives as "a|bc", so the slash becomes a bar and the
        /// apostrophe is dropped. The last step expects the main screen back on top once the window
        /// closes.
        /// </summary>
        [Fact]
        public void ErrorIsReportedOnceAndShownForTwoSecondsInADevBuild()
        {
            using (TestGame game = StartDevBuild())
            {
                game.LogInAsGuest();
                Debug.LogError("Broken path a/b'c");
                Assert.Equal("Broken path a/b'c", game.Top<ReportWindow>().GetText("text").text);
                Assert.NotNull(Host.Screen.Find<Button>("reportButton"));
                game.Run(1.1f);
                // Single throws if there are zero reports or more than one, which is what checks
                // "reported once".
                JsonObject report = (JsonObject)game.Server.Reports.Single();
                Assert.Equal(_.Platform.Provider, (string)report["provider"]);
                Assert.Equal("Broken path a|bc", (string)report["message"]);
                game.RunUntil(() => game.Top<MainScreenWindow>() != null, 1.5f);
            }
        }

        /// <summary>
        /// Each batch is logged in one frame and followed by 2 seconds of game time. Batch one:
        /// "First failure" is sent, and the second message in the same second is dropped. Batch
        /// two: "First failure" is not sent again, and the image-download error is filtered. Batch
        /// three: "Third failure" is sent. The server therefore holds exactly First and Third, in
        /// that order.
        /// </summary>
        [Fact]
        public void ReportsAreOneASecondNeverTheSameTwiceAndNotForFilteredErrors()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                // Logged from one place, so that the same message has the same stack.
                string[][] seconds =
                {
                    new[] { "First failure", "Second failure in the same second" },
                    new[] { "First failure", "Can't download image fish.png" },
                    new[] { "Third failure" }
                };
                foreach (string[] second in seconds)
                {
                    foreach (string message in second) Debug.LogError(message);
                    game.Run(2f);
                }
                Assert.Equal(new[] { "First failure", "Third failure" }, game.Server.Reports.Select(r => (string)r["message"]));
            }
        }

        /// <summary>
        /// A plain TestGame is the release case here. The player's lastFisheryId is set to 99,
        /// which the test expects to make loading fail. After login the preloader appears and then
        /// the login window returns, with no report window and no main screen left behind.
        /// </summary>
        [Fact]
        public void ReleaseBuildRestartsOnAnErrorWhileLoading()
        {
            using (TestGame game = new TestGame(dir =>
            {
                string file = Path.Combine(dir, "player.json");
                JsonObject player = (JsonObject)JsonNode.Parse(File.ReadAllText(file));
                player["lastFisheryId"] = 99;
                File.WriteAllText(file, player.ToJsonString());
            }))
            {
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                game.Do("click btnLogin");
                game.RunUntil(() => game.Top<PreloaderWindow>() != null);
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                Assert.Null(_.WindowsManager.GetWindow<ReportWindow>());
                Assert.Null(_.WindowsManager.GetWindow<MainScreenWindow>());
            }
        }

        /// <summary>
        /// A profile with the given level arrives, as with any reply's "player" field.
        /// </summary>
        private static void LevelUpTo(TestGame game, int level)
        {
            // Starts from the server's own player.json so that every other field matches the
            // served profile, and changes only the level. The file is not written back. The
            // profile goes through the JS JSON parse and deserialisation into a ProfileDTO before
            // it is dispatched as GET_PLAYER_INFO.
            JsonObject player = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(game.DataDir, "server", "player.json")));
            player["level"] = level;
            _.MessageDispatcher.DispatchMessage(BRARIMEX.MessageType.GET_PLAYER_INFO,
                JS.Serialization.Deserialize<ProfileDTO>(JS.JSON.parse(player.ToJsonString())));
        }

        /// <summary>
        /// With unchanged data, level 2 already opens the rating window. Rating opens the
        /// platform's review link, and once the server marks the player as rated, gold reads 30 in
        /// both the model and the main screen text. A second vote is refused by the server and
        /// leaves gold at 30.
        /// </summary>
        [Fact]
        public void LevelUpAsksForARatingWhoseFirstVoteIsRewarded()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                LevelUpTo(game, 2);
                Assert.NotNull(game.Top<RatingWindow>());
                game.Do("click btnRate");
                Assert.Equal(_.Platform.ReviewAppLink, Application.LastOpenedUrl);
                game.RunUntil(() => _.Model.MobileApi.ratedMobile);
                Assert.Equal(30, _.Model.Profile.gold);
                Assert.Equal("30", game.Top<MainScreenWindow>().GetText("textGold").text);

                // A second vote is refused and pays nothing.
                _.WindowsManager.OpenWindow<RatingWindow>();
                bool refused = false;
                // The refusal is visible only as a log message, so a log listener sets the flag.
                // The |= keeps the flag true once it has been seen.
                Application.logMessageReceived += (message, stack, type) => refused |= message.StartsWith("Failed to send player vote");
                game.Do("click btnRate");
                game.RunUntil(() => refused);
                Assert.Equal(30, _.Model.Profile.gold);
            }
        }

        /// <summary>
        /// minLevelOnLevelUp is raised to 3 in the initial data, so levels 1 and 2 open no rating
        /// window and level 3 does.
        /// </summary>
        [Fact]
        public void RatingWaitsForItsLevelAndIsNotAskedAgainOnceRated()
        {
            using (TestGame game = new TestGame(dir =>
            {
                string file = Path.Combine(dir, "initialData.json");
                JsonObject data = (JsonObject)JsonNode.Parse(File.ReadAllText(file));
                data["mobileApi"]["minLevelOnLevelUp"] = 3;
                File.WriteAllText(file, data.ToJsonString());
            }))
            {
                game.LogInAsGuest();
                LevelUpTo(game, 1);
                LevelUpTo(game, 2);
                Assert.Null(_.WindowsManager.GetWindow<RatingWindow>());
                LevelUpTo(game, 3);
                Assert.NotNull(game.Top<RatingWindow>());
                game.Do("click btnClose");
                // Setting the rated flag directly on the model, without voting, shows that the
                // flag alone stops the prompt at level 4.
                _.Model.MobileApi.ratedMobile = true;
                LevelUpTo(game, 4);
                Assert.Null(_.WindowsManager.GetWindow<RatingWindow>());
            }
        }

        /// <summary>
        /// The dev overlay is hidden while the debug console is open and shown again once both
        /// windows are closed. The Warnings filter hides plain log lines. Clicking a warning's item
        /// opens its full message. Back at the login window, the dropdown selects FishFb build
        /// data. The toggle switches the URL between https and http. The version button turns
        /// release mode on, which hides the dev panel and the overlay.
        /// </summary>
        [Fact]
        public void DebugConsoleListsTheLogAndRunsItsActionsAndTheLoginWindowSwitchesTheBuild()
        {
            using (TestGame game = StartDevBuild())
            {
                game.LogInAsGuest();
                Debug.Log("A log line for the console");
                Debug.LogWarning("A warning for the console");
                game.Do("click btnDebug");
                game.Run(0.2f);
                Assert.False(_.Initializer.DevOverlay.activeSelf);
                // The query runs again on each call, so it reflects the current filter. Passing
                // false skips inactive objects.
                Func<string[]> shown = () => Host.Screen.Top.GetComponentsInChildren<Text>(false).Where(text => text.name == "condition").Select(text => text.text).ToArray();
                Assert.Contains("A log line for the console", shown());
                game.Do("pick Dropdown Filter only Warnings");
                game.Run(0.2f);
                Assert.Contains("A warning for the console", shown());
                Assert.DoesNotContain("A log line for the console", shown());
                Button[] items = Host.Screen.Top.GetComponentsInChildren<Button>(false).Where(button => button.name == "DebugItem(Clone)").ToArray();
                int warning = Array.FindIndex(items, item => item.GetComponentInChildren<Text>().text == "A warning for the console");
                // FindIndex counts from 0 while the click's nth counts from 1, hence the +1.
                game.Do("click DebugItem(Clone) " + (warning + 1));
                Assert.Equal("A warning for the console", game.Top<MessageSmallElements>().GetText("textLogMsg").text);
                game.Do("click btnClose");
                // The first close dismisses the message window and the second closes the console.
                game.Do("click btnClose");
                game.Run(0.5f);
                Assert.True(_.Initializer.DevOverlay.activeSelf);

                OpenSettings(game);
                game.Do("click btnLogout");
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                game.Do("pick Dropdown FishFb");
                Assert.Same(BuildData.FishFb, _.BuildParams);
                Assert.Equal("FishFb", Shown("Label"));
                game.Do("click Toggle");
                Assert.StartsWith("https://", _.BuildParams.CurrentUrl);
                game.Do("click Toggle");
                Assert.StartsWith("http://", _.BuildParams.CurrentUrl);
                game.Do("click btnToggleVersion");
                Assert.True(_.Initializer.ReleaseMode);
                Assert.False(game.Top<LoginMainWindow>().GetElementByName("devPanel").activeSelf);
                Assert.False(_.Initializer.DevOverlay.activeSelf);
            }
        }

        /// <summary>
        /// Opens the water-animation panel from the debug console's dropdown. Its three rows are
        /// picked by nth, and their TextValue texts follow the same order: speed, then size, then
        /// height. The clicks add 1 to speed, add 0.1 to size and subtract 1 from height.
        /// </summary>
        [Fact]
        public void WaterPanelChangesTheFisherysAnimation()
        {
            using (TestGame game = StartDevBuild())
            {
                game.LogInAsGuest();
                game.Do("click btnDebug", "pick Dropdown ToggleWaterAnimationDebug", "click btnClose");
                game.Run(0.5f);
                Assert.Equal("Fishery: Quiet Lake ( lake )", Shown("TextFishery"));
                FisheryContainer container = _.GetSystem<FisherySystem>().FisheryContainer;
                game.Do("click ButtonPlusOne 1", "click ButtonPlusOneTenth 2", "click ButtonMinusOne 3");
                Assert.Equal(2f, container.Speed);
                // Compared to 3 decimal places, because the float result is not exactly 1.1.
                Assert.Equal(1.1f, container.Size, 3);
                Assert.Equal(0f, container.Height);
                Assert.Equal(new[] { "2", "1.1", "0" }, new[] { 1, 2, 3 }.Select(i => Shown("TextValue", i)));
            }
        }
    }
}
