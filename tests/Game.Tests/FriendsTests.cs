/*
 * These tests cover the friends features through a whole TestGame: a failed Facebook login from
 * the login screen, the connect teaser for guests, invitations by name for a standalone account,
 * and the friend slots built from the server's data. FacebookSDK.Unity.FB.LoginError is set to
 * make each connect attempt fail, so the tests check only the failure paths of Facebook. The Text
 * and FriendAvatars helpers read the current screen and the main window's swipe panel.
 * ConnectFails holds the checks shared by the guest tests: after the failed connect, the teaser,
 * the session and the guest state are all unchanged.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FriendsTests
    {
        private static string Text(string name)
        {
            // Looks up a Text element by name on whatever screen is current and returns its text.
            return Host.Screen.Find<Text>(name).text;
        }

        private static AvatarNew[] FriendAvatars(MainScreenWindow window)
        {
            // GetComponentsInChildren returns the avatars in hierarchy order, so the assertions on
            // the array check the slots' order as well.
            return window.GetElementByName("swipePanel").GetComponentsInChildren<AvatarNew>();
        }

        /// <summary>
        /// Clicks the teaser's connect button while Facebook refuses logins: the late login drops
        /// the error; the teaser stays and the guest plays on.
        /// </summary>
        private static void ConnectFails(TestGame game)
        {
            // The session id is captured first so that the later assertion can prove the failed
            // connect kept the same session.
            string sid = _.SessionId;
            FacebookSDK.Unity.FB.LoginError = "Facebook is not available";
            game.Do("click ConnectButton");
            // One simulated second gives the late login reply time to arrive before the checks.
            game.Run(1f);
            Assert.NotNull(game.Top<ConnectWithFacebookTeaser>());
            Assert.Equal(sid, _.SessionId);
            Assert.True(_.GetSystem<LoginSystem>().IsGuest());
        }

        [Fact]
        public void FacebookLoginFailsWithTheErrorAndRestarts()
        {
            using (TestGame game = new TestGame())
            {
                // No login happens here: the connect is tried from the login window itself.
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                FacebookSDK.Unity.FB.LoginError = "Facebook is not available";
                game.Do("click ConnectButton");
                // The wait ends only when the message window exists and the login window is on top
                // at once.
                game.RunUntil(() => _.WindowsManager.GetWindow<MessageSmallWindow>() != null && game.Top<LoginMainWindow>() != null);
                Assert.Equal("Facebook is not available", Text("textMessage"));
                game.Do("click btnCloseSmallMessage");
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                Assert.Null(_.WindowsManager.GetWindow<MessageSmallWindow>());
                // After the message is closed, the game is back on the login window with no
                // session.
                Assert.Null(_.SessionId);
            }
        }

        [Fact]
        public void ConnectTeaserShowsTheBonusAndTheGuestPlaysOn()
        {
            // Once the day's bonus is taken the guest's connect button shows in its place.
            using (TestGame game = new TestGame(TestGame.EditData("initialData.json", data => data["dailyBonus"]["active"] = false)))
            {
                game.LogInAsGuest();
                Assert.Equal("+50", Text("fbConnectAmountText"));
                game.Do("click fbConnectButton");
                Assert.Equal("50", Text("amountText"));
                Assert.Equal("Connect with Facebook to get a bonus", Text("descriptionText"));
                ConnectFails(game);
                game.Do("click close");
                Assert.NotNull(game.Top<MainScreenWindow>());
            }
        }

        [Fact]
        public void StandalonePlayerInvitesFriendsByName()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAs("angler");
                // Do runs the commands in order: open friends, open the invite, type the name,
                // then send.
                game.Do("click btnFriends", "click ButtonAddFriend", "type textFriendNameBlack Newbie", "click send");
                game.RunUntil(() => game.Top<MessageSmallWindow>() != null);
                Assert.Equal("Invitation sent to Newbie", Text("textMessage"));
                // A successful invitation closes the invite window.
                Assert.Null(_.WindowsManager.GetWindow<FriendInvite>());

                // A name that is no player's: the error, and the invite window stays for another try.
                game.Do("click btnCloseSmallMessage", "click ButtonAddFriendRewarded", "type textFriendNameBlack Nobody", "click send");
                game.RunUntil(() => game.Top<MessageSmallWindow>() != null);
                Assert.Equal("There is no player named Nobody", Text("textMessage"));
                game.Do("click btnCloseSmallMessage");
                Assert.NotNull(game.Top<FriendInvite>());
            }
        }

        [Fact]
        public void GuestsAddFriendSlotAndEmptyFriendsRankingOfferTheFacebookConnect()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                game.Do("click btnFriends", "click ButtonAddFriendRewarded");
                ConnectFails(game);
                game.Do("click close");
                // The failed connect leaves the guest's platform: the slot still takes the guest's path.
                game.Do("click ButtonAddFriend");
                Assert.NotNull(game.Top<ConnectWithFacebookTeaser>());
                Assert.Null(_.WindowsManager.GetWindow<WaitForServer>());

                // A guest has no friends: the friends ranking offers the connect in their place.
                game.Do("click close", "click btnRankings", "click TextSlot 3");
                game.RunUntil(() => game.Top<FriendsRanking>() != null);
                Assert.Equal("No friends yet", Text("textNoFriends"));
                game.Do("click ConnectButton");
                Assert.NotNull(game.Top<ConnectWithFacebookTeaser>());
            }
        }

        [Fact]
        public void FriendsFromTheServersDataFillTheSlotsByPoints()
        {
            using (TestGame game = new TestGame())
            {
                MainScreenWindow window = game.LogInAs("angler");
                game.Do("click btnFriends");
                AvatarNew[] avatars = FriendAvatars(window);
                // The angler account's friends fill two slots, with levels 2 then 12, and the
                // first slot shows 40 points. The rewarded add slot shows +50.
                Assert.Equal(new[] { "2", "12" }, avatars.Select(a => a.GetText("textLevel").text));
                Assert.Equal("40 pts", avatars[0].GetText("textWeight").text);
                Assert.Equal("+50", window.GetElementByName("swipePanel").GetComponentInChildren<ButtonAddFriendRewarded>().GetText("textAmount").text);
            }
        }

        [Fact]
        public void OnlyFriendsInTheInitialDataGetASlotWithItsLevel()
        {
            using (TestGame game = new TestGame())
            {
                MainScreenWindow window = game.LogInAs("angler");
                // Keeps in the initial data only the friends whose portalId is "alone_3". A level
                // is then changed on the model's first friend.
                _.InitialData.friends = _.Model.Friends.Where(f => f.portalId == "alone_3").ToArray();
                _.Model.Friends[0].level = "7";
                // The slide is rebuilt by hand and given half a second, after which a single
                // avatar shows the changed level.
                window.GetComponentInChildren<SlideFriends>().updateFriendsSlide();
                game.Run(0.5f);
                Assert.Equal(new[] { "7" }, FriendAvatars(window).Select(a => a.GetText("textLevel").text));
            }
        }
    }
}
