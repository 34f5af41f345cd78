/*
 * Checks the first screens of a fresh game before any login: the login window shows texts resolved
 * by the lockit system, and a protocol file naming a version newer than the scene's replaces the
 * login window with an update window whose button opens the given app link.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewPlayerSeesTheLoginWindowWithServerTexts()
        {
            using (TestGame game = new TestGame())
            {
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                Assert.True(_.GetSystem<LockitSystem>().lockitsLoaded);
                Assert.True(Host.Screen.Find<Button>("btnLogin").interactable);
                Assert.Equal(_.GetSystem<LockitSystem>().GetLockit("loginWithFacebookLabel"),
                    Host.Screen.Find<ConnectWithFacebookView>("ConnectWithFacebookView").Text.text);
                // The label must differ from its own key, which shows the lookup resolved a text
                // rather than echoing the key.
                Assert.NotEqual("loginWithFacebookLabel", _.GetSystem<LockitSystem>().GetLockit("loginWithFacebookLabel"));
            }
        }

        [Fact]
        public void NewerRequiredProtocolShowsNewVersionWindowWhoseButtonOpensTheAppLink()
        {
            // protocol.json is written before start with a version one above
            // Host.Scene.ProtocolVersion and an app link.
            using (TestGame game = new TestGame(data => File.WriteAllText(Path.Combine(data, "protocol.json"),
                "{\"version\":" + (Host.Scene.ProtocolVersion + 1) + ",\"appLink\":\"market://details?id=new\",\"connectFbReward\":5}")))
            {
                game.RunUntil(() => game.Top<NewVersionWindow>() != null);
                Assert.Null(_.WindowsManager.GetWindow<LoginMainWindow>());
                // The click goes through Host.Screen.Execute with game.Run advancing the game, and
                // the opened URL must be exactly the protocol's app link.
                Host.Screen.Execute("click btnUpdate", game.Run);
                Assert.Equal("market://details?id=new", Application.LastOpenedUrl);
            }
        }
    }
}
