/*
 * Drives whole login flows through TestGame. Each test waits with RunUntil for a window to come to
 * the top, then sends click and type commands as a player would. The assertions check LoginSystem,
 * the session id and the saved settings after guest, standalone and new-account logins, a rejected
 * password and a server restart. One test starts a second game on the first one's data directory
 * to see what survives a restart of the app.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// Waits for the login window, opens the standalone form and submits the given credentials;
        /// callers then wait for whichever screen the server's answer brings.
        /// </summary>
        private static void LogInStandalone(TestGame game, string login, string password)
        {
            game.RunUntil(() => game.Top<LoginMainWindow>() != null);
            game.Do("click btnLoginSA", "type inputLogin " + login, "type inputPassword " + password, "click btnLogin");
        }

        [Fact]
        public void GuestReachesTheMainScreen()
        {
            using (TestGame game = new TestGame())
            {
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                game.Do("click btnLogin");
                game.RunUntil(() => game.Top<MainScreenWindow>() != null);
                Assert.True(_.GetSystem<LoginSystem>().IsGuest());
                Assert.StartsWith("guest_", _.GetSystem<LoginSystem>().portalId);
                // The guest portal is saved under last_portal as GuestPlatform.
                Assert.Equal("GuestPlatform", BRARIMEX.LocalSettings.Load("last_portal"));
            }
        }

        [Fact]
        public void WrongPasswordShowsTheServersErrorAndRestarts()
        {
            using (TestGame game = new TestGame())
            {
                LogInStandalone(game, "angler", "wrong");
                game.RunUntil(() => game.Top<MessageSmallWindow>() != null);
                // The message shown is the server's own error text.
                Assert.Equal("Wrong login or password", Host.Screen.Find<Text>("textMessage").text);
                game.Do("click btnCloseSmallMessage");
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                Assert.Null(_.SessionId);
            }
        }

        [Fact]
        public void StandaloneLoginIsKeptForTheNextStart()
        {
            string device;
            using (TestGame game = new TestGame())
            {
                LogInStandalone(game, "angler", "fish123");
                game.RunUntil(() => game.Top<MainScreenWindow>() != null);
                Assert.True(_.GetSystem<LoginSystem>().IsStandalone());
                device = game.DataDir;
            }
            // deviceOf reuses the first game's DataDir, so the saved standalone login skips the
            // login window and restores the same portal id, alone_1.
            using (TestGame second = new TestGame(deviceOf: device))
            {
                second.RunUntil(() => second.Top<MainScreenWindow>() != null);
                Assert.Null(_.WindowsManager.GetWindow<LoginPortal>());
                Assert.Equal("alone_1", _.GetSystem<LoginSystem>().portalId);
            }
        }

        [Fact]
        public void NewAccountAcceptsTheTermsBeforeTheMainScreen()
        {
            using (TestGame game = new TestGame())
            {
                LogInStandalone(game, "newbie", "fish123");
                // A new account sees the RODOWindowSA terms before any initial data is loaded;
                // btnStart accepts them.
                game.RunUntil(() => game.Top<RODOWindowSA>() != null);
                Assert.Null(_.InitialData);
                game.Do("click btnStart");
                game.RunUntil(() => game.Top<MainScreenWindow>() != null);
                Assert.Null(_.WindowsManager.GetWindow<LoginPortal>());
            }
        }

        [Fact]
        public void LostSessionRestartsToTheLoginWindowAndReportsTheFault()
        {
            using (TestGame game = new TestGame())
            {
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                game.Do("click btnLogin");
                game.RunUntil(() => game.Top<MainScreenWindow>() != null);
                // Restarting the server drops the session, so the game's next request fails.
                game.RestartServer();
                game.RunUntil(() => game.Top<ReportWindow>() != null);
                // The report text is the localised feedback subject followed by a line holding #1.
                Assert.Equal(_.GetSystem<LockitSystem>().GetLockit("fls.feedback.error.subject") + "\n#1", Host.Screen.Find<Text>("text").text);
                Assert.Null(_.SessionId);
                Assert.NotNull(_.WindowsManager.GetWindow<LoginMainWindow>());
                Assert.Null(_.WindowsManager.GetWindow<MainScreenWindow>());
            }
        }
    }
}
