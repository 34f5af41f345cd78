/*
 * Drives the game through its login window and friends panel to check Facebook sign-in. Each test
 * builds a TestGame, clicks named elements with Do and waits with RunUntil before it asserts on
 * the login system's portal id, the profile's gold and the texts shown. ConnectAsGuest starts from
 * a guest login, while LogInWithFacebook starts from the login window, which a test reaches either
 * on a fresh game or by logging out from settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.RoomTests;

namespace Game.Tests
{
    public class FacebookTests
    {
        /// <summary>
        /// Reads the gold of whichever profile is loaded, so the value follows the account a login
        /// ends on: 120 for the Facebook account, 20 for the kept guest.
        /// </summary>
        private static long Gold()
        {
            return _.Model.Profile.GetAmount(Currency.Gold);
        }

        private static void LogInWithFacebook(TestGame game)
        {
            game.RunUntil(() => game.Top<LoginMainWindow>() != null);
            game.Do("click ConnectButton");
            game.RunUntil(() => game.Top<MainScreenWindow>() != null && _.GetSystem<BuffsSystem>().enabled);
        }

        /// <summary>
        /// A guest connects with Facebook from his friends panel's add-friend slot.
        /// </summary>
        private static void ConnectAsGuest(TestGame game)
        {
            game.LogInAsGuest();
            // The clicks go from the main screen to the friends panel, its add-friend slot and the
            // connect button there; each caller waits for its own outcome.
            game.Do("click btnFriends", "click ButtonAddFriend", "click ConnectButton");
        }

        [Fact]
        public void FacebookLoginShowsItsAccountAndIsKeptForTheNextStart()
        {
            // Keeps the first game's data directory so that the second game, created after the
            // first is disposed, starts from the same stored data.
            string device;
            using (TestGame game = new TestGame())
            {
                LogInWithFacebook(game);
                Assert.Equal("fb_10001", _.GetSystem<LoginSystem>().portalId);
                game.RunUntil(() => Host.Screen.Find<Text>("textPlayerName").text == "Fiona Reed");
                Assert.Equal(120L, Gold());
                device = game.DataDir;
            }
            // No Connect click is made here, so reaching the main screen with the same portal id
            // shows the login came back from the stored data.
            using (TestGame second = new TestGame(deviceOf: device))
            {
                second.RunUntil(() => second.Top<MainScreenWindow>() != null);
                Assert.Equal("fb_10001", _.GetSystem<LoginSystem>().portalId);
            }
        }

        [Fact]
        public void AGuestWhoHasPlayedChoosesTheAccountToKeep()
        {
            using (TestGame game = new TestGame())
            {
                ConnectAsGuest(game);
                game.RunUntil(() => game.Top<ChooseMainAccountWindow>() != null);
                // The Facebook account's slot first; it is the better one.
                Assert.Equal(new[] { "Level 6", "Level 1" }, Texts(Host.Screen.Top, "textLevel"));
                // There are three amounts per slot, with the Facebook slot first: its 120 matches
                // the Facebook account's gold, and the guest's 20 matches the gold left after
                // keeping the guest.
                Assert.Equal(new[] { "15", "120", "2400", "5", "20", "500" }, Texts(Host.Screen.Top, "textAmount"));
                Assert.Equal(new[] { "2.300 kg", "1.250 kg" }, Texts(Host.Screen.Top, "textWeight"));
                Assert.Single(Texts(Host.Screen.Top, "recommend"));
                Assert.True(game.Top<ChooseMainAccountWindow>().GetElementByName("fbSlot").GetElementByName("recommend").activeSelf);

                // Choosing the second slot, the guest's, and confirming keeps that account: the
                // portal id stays guest_ and the gold stays 20, but the account is no longer a
                // guest.
                game.Do("click chooseBtn 2", "click btnYes");
                game.RunUntil(() => game.Top<MainScreenWindow>() != null && _.GetSystem<BuffsSystem>().enabled);
                Assert.StartsWith("guest_", _.GetSystem<LoginSystem>().portalId);
                Assert.False(_.GetSystem<LoginSystem>().IsGuest());
                Assert.Equal(20L, Gold());

                // The Facebook login now leads to the kept account.
                game.Do("click btnSettings");
                game.Run(0.5f);
                game.Do("click btnLogout");
                LogInWithFacebook(game);
                Assert.StartsWith("guest_", _.GetSystem<LoginSystem>().portalId);
            }
        }

        [Fact]
        public void AGuestConnectingANewFacebookUserKeepsHisAccountWithTheRewardOnce()
        {
            // Environment variables are process-wide, so the finally block clears this one to keep
            // it out of later tests even when an assertion fails.
            Environment.SetEnvironmentVariable("FACEBOOK_USER", "10002");
            try
            {
                using (TestGame game = new TestGame())
                {
                    ConnectAsGuest(game);
                    game.RunUntil(() => !_.GetSystem<LoginSystem>().IsGuest() && game.Top<MainScreenWindow>() != null && _.GetSystem<BuffsSystem>().enabled);
                    Assert.StartsWith("guest_", _.GetSystem<LoginSystem>().portalId);
                    // 70 is the guest's 20 gold plus the connection reward; the later Facebook
                    // login still shows 70, so the reward is paid only once.
                    Assert.Equal(70L, Gold());
                    Assert.Equal("FacebookPlatform", BRARIMEX.LocalSettings.Load("last_portal"));

                    game.Do("click btnSettings");
                    game.Run(0.5f);
                    game.Do("click btnLogout");
                    LogInWithFacebook(game);
                    Assert.StartsWith("guest_", _.GetSystem<LoginSystem>().portalId);
                    Assert.Equal(70L, Gold());
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("FACEBOOK_USER", null);
            }
        }

        [Fact]
        public void AFacebookPlayerInvitesTheFriendsHeChecks()
        {
            using (TestGame game = new TestGame())
            {
                LogInWithFacebook(game);
                game.Do("click btnFriends", "click ButtonAddFriend");
                game.RunUntil(() => game.Top<FacebookFriendsInvite>() != null);
                Assert.Equal(6, Texts(Host.Screen.Top, "nameText").Length);
                game.Do("click btnAll");
                Assert.Equal(new[] { "Alice", "Bruno", "Kasia", "Mark", "Ola", "Tom", "Zoe" }, Texts(Host.Screen.Top, "nameText").OrderBy(n => n));

                List<string> log = new List<string>();
                Application.logMessageReceived += (message, stack, type) => log.Add(message);
                // Sending with no box checked logs "nobody"; after boxes 1 and 2 are checked, the
                // second send names the first two entries shown, in list order.
                game.Do("click btnSend", "click checkbox 1", "click checkbox 2", "click btnSend");
                string sent = "[Facebook] app request \"Come fishing with me!\" sent to ";
                Assert.Equal(new[] { sent + "nobody", sent + string.Join(", ", Texts(Host.Screen.Top, "nameText").Take(2)) }, log.Where(m => m.StartsWith("[Facebook] app request")));
            }
        }
    }
}
