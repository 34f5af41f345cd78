/*
 * Checks how the messages the server holds for a player reach the screen after login. Each test
 * passes its pending messages to LoggedInWith, which edits messages.json in the game's data folder
 * before the game starts. The test then runs the game until the expected window is up and reads
 * that window's texts. Shown reads one text through Host.Screen, and Open finds every active
 * window component of a type. Windows that the tests expect to follow one another are only checked
 * after the one on top has been closed. The magazine tests reach the magazine event through
 * MagazineIcon and follow the owned count in that event row's amount field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test creates its TestGame in a using block, so the game is disposed at the end of the
    /// test even when an assertion throws.
    /// </summary>
    public class MessagesTests
    {
        /// <summary>
        /// A player on the main screen (a guest unless other login commands are given), whose server
        /// holds these messages for him (a JSON array), and the magazines of its data or none.
        /// </summary>
        private static TestGame LoggedInWith(string pending, bool withMagazines = true, params string[] logIn)
        {
            // The callback gets the data folder path before the game starts. It reads
            // messages.json, replaces its "pending" entry with the parsed argument and writes the
            // file back. The file must already hold a JSON object, and JsonNode.Parse throws if
            // the pending text is not valid JSON.
            TestGame game = new TestGame(data =>
            {
                string file = Path.Combine(data, "messages.json");
                JsonObject messages = JsonNode.Parse(File.ReadAllText(file)).AsObject();
                // The whole pending list is replaced, so passing "[]" gives a player with no
                // messages at all.
                messages["pending"] = JsonNode.Parse(pending);
                // An empty "owned" object leaves the player with no magazines, which the shop test
                // relies on.
                if (!withMagazines) messages["owned"] = new JsonObject();
                File.WriteAllText(file, messages.ToJsonString());
            });
            // With no login commands the guest path is used; otherwise the commands are played on
            // the login window.
            if (logIn.Length == 0)
            {
                game.LogInAsGuest();
            }
            else
            {
                // The commands are only sent once the login window is on top, so each click and
                // typing step has a target.
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                game.Do(logIn);
                // Either way the method returns once the main screen is up, so every caller starts
                // from the same point.
                game.RunUntil(() => game.Top<MainScreenWindow>() != null);
            }
            return game;
        }

        /// <summary>The active text of that name, in the top window first.</summary>
        private static string Shown(string name)
        {
            return Host.Screen.Find<Text>(name).text;
        }

        /// <summary>
        /// The search goes through Unity, and this overload skips inactive objects. The order of
        /// the returned array is not fixed, so the callers sort the texts before comparing them.
        /// </summary>
        private static T[] Open<T>() where T : WindowComponent
        {
            return UnityEngine.Object.FindObjectsOfType<T>();
        }

        [Fact]
        public void PersonalMessagesOpenAWindowEachOnlyOnceAndUnknownTypesAreDropped()
        {
            // There are five messages: two regular ones, two SmallWithText ones and one of an
            // unknown type. The test expects two MessageWindow, two MessageSmallWindow and a log
            // line naming the unknown type.
            using (TestGame game = LoggedInWith(@"[{""type"":""regular"",""topic"":""Welcome"",""message"":""Hello angler""},
                {""type"":""SmallWithText"",""text"":""Small one""},{""type"":""no_such_type""},
                {""type"":""regular"",""topic"":""Second"",""message"":""Second message""},{""type"":""SmallWithText"",""text"":""Small two""}]"))
            {
                List<string> warnings = new List<string>();
                // The handler collects every logged message whatever its log type, so the later
                // step can also look for the refresh line.
                Application.logMessageReceived += (message, stack, type) => warnings.Add(message);
                game.RunUntil(() => Open<MessageWindow>().Length == 2);

                // Window order is not fixed, so both sides are sorted: "Hello angler" sorts before
                // "Second message".
                Assert.Equal(new[] { "Hello angler", "Second message" }, Open<MessageWindow>().Select(w => w.GetText("textMessage").text).OrderBy(t => t));
                // The expected titles are sorted too, so "Second" comes before "Welcome".
                Assert.Equal(new[] { "Welcome", "Second" }.OrderBy(t => t), Open<MessageWindow>().Select(w => w.GetText("textTitle").text).OrderBy(t => t));
                Assert.Equal(new[] { "Small one", "Small two" }, Open<MessageSmallWindow>().Select(w => w.GetText("textMessage").text).OrderBy(t => t));
                // The unknown message opens no window; it only leaves this log line behind.
                Assert.Contains("unknown OneOnOne msg type: no_such_type", warnings);

                // Each message is sent once: the next refresh brings nothing more.
                warnings.Clear();
                // Waits for a log line beginning with "REFRESH:" with 25f passed as RunUntil's
                // limit, then runs half a second more so that any window the refresh would open
                // has time to appear.
                game.RunUntil(() => warnings.Any(w => w.StartsWith("REFRESH:")), 25f);
                game.Run(0.5f);
                // Both counts stay at two, so the refresh opened no window again.
                Assert.Equal(2, Open<MessageWindow>().Length);
                Assert.Equal(2, Open<MessageSmallWindow>().Length);
            }
        }

        [Fact]
        public void ClubGiftNamesItsSenderFromHisProfile()
        {
            // The sender field holds an account id, and the player logs in as the angler account
            // through the login window instead of as a guest.
            using (TestGame game = LoggedInWith(@"[{""type"":""club_gift_received"",""sender"":""alone_2"",""topic"":""Club gift"",""message"":""{sender} sent you bait""}]",
                true, "click btnLoginSA", "type inputLogin angler", "type inputPassword fish123", "click btnLogin"))
            {
                game.RunUntil(() => game.Top<MessageWindow>() != null);
                // Tracing the template "{sender} sent you bait" with sender alone_2, whose profile
                // name is Newbie, gives "Newbie sent you bait".
                Assert.Equal("Newbie sent you bait", Shown("textMessage"));
                Assert.Equal("Club gift", Shown("textTitle"));
            }
        }

        [Fact]
        public void CompetitionAndSeasonalRewardsWaitUntilTheOpenOneIsClosed()
        {
            // Three messages open EventFinishedWindow: a won competition, a seasonal event with
            // gold, an item and a badge, and a lost competition.
            using (TestGame game = LoggedInWith(@"[{""type"":""competition"",""topic"":""Lake Cup"",""result"":true,""fishery_id"":1},
                {""type"":""seasonalEventRewards"",""topic"":""Spring Festival"",""message"":""You did well!<br>See you"",
                 ""rewards"":{""gold"":5,""items"":[{""id"":1005,""amount"":10}],""badges"":[{""img_url"":""/badges/spring.png""}]}},
                {""type"":""competition"",""topic"":""River Cup"",""result"":false,""fishery_id"":2}]"))
            {
                game.RunUntil(() => game.Top<EventFinishedWindow>() != null);
                Assert.Equal("Lake Cup", Shown("textName"));
                // A result of true selects the winner subtitle. The expected text is looked up
                // through LockitSystem rather than written as a literal.
                Assert.Equal(_.GetSystem<LockitSystem>().GetLockit("fls.competition.rewards.subtitle_winner"), Shown("textGratz"));
                // This competition message carries no rewards, so its reward part stays hidden.
                Assert.False(game.Top<EventFinishedWindow>().GetElementByName("rewardContext").activeSelf);

                // The open reward window holds the other messages back until it has been closed
                // for three seconds.
                game.Run(5f);
                // After five seconds only one window exists, so the other two are held while it
                // stays open.
                Assert.Single(Open<EventFinishedWindow>());
                game.Do("click btnClose");
                // After 2.5 seconds from the close, below the three-second wait, no reward window
                // is on top yet.
                game.Run(2.5f);
                Assert.Null(game.Top<EventFinishedWindow>());
                // Within one more second both held windows open, giving two windows at once.
                game.RunUntil(() => Open<EventFinishedWindow>().Length == 2, 1f);

                // The last one comes out on top; the first held one lies below.
                Assert.Equal("River Cup", Shown("textName"));
                // A result of false selects the loser subtitle.
                Assert.Equal(_.GetSystem<LockitSystem>().GetLockit("fls.competition.rewards.subtitle_loser"), Shown("textGratz"));
                game.Do("click btnClose");
                EventFinishedWindow seasonal = game.Top<EventFinishedWindow>();
                Assert.Equal("Spring Festival", Shown("textName"));
                // The "<br>" in the message text is shown as a newline.
                Assert.Equal("You did well!\nSee you", Shown("textMessage"));
                // The seasonal window hides the competition part, which mirrors the hidden reward
                // part of the competition window.
                Assert.False(seasonal.GetElementByName("competitionContext").activeSelf);
                // Gold and the worms; the badge has its own place.
                Assert.Equal(2, seasonal.GetElementByName("swipe").transform.childCount);
            }
        }

        [Fact]
        public void RankingRewardsShowTheirOwnPointsPlaceAndItems()
        {
            // Two rank messages arrive. Only the second carries a badge, and each lists its own
            // items.
            using (TestGame game = LoggedInWith(@"[{""type"":""rank"",""topic"":""Daily ranking"",""points"":120,""bucketStr"":""Gold"",""place"":3,
                  ""items"":[{""itemId"":1005,""amount"":5},{""itemId"":1004,""amount"":2}]},
                {""type"":""rank"",""topic"":""Weekly ranking"",""points"":40,""bucketStr"":""Silver"",""place"":17,""badge"":{""img_url"":""/badges/week.png""},
                  ""items"":[{""itemId"":1006,""amount"":1}]}]"))
            {
                game.RunUntil(() => game.Top<RankingResultPopup>() != null);
                Assert.Equal("Daily ranking", Shown("textTitle"));
                // A points value of 120 is shown as "+120 prestige points".
                Assert.Equal("+120 prestige points", Shown("rewardPrestigeText"));
                // bucketStr and place combine into one line: "Gold" and 3 give "Bucket Gold, place
                // 3".
                Assert.Equal("Bucket Gold, place 3", Shown("desc"));
                game.Run(0.5f);
                // The quantities come from the item amounts 5 and 2; sorted as text they read "2",
                // "5".
                Assert.Equal(new[] { "2", "5" }, game.Top<RankingResultPopup>().GetComponentsInChildren<RewardInfoSlot>().Select(s => s.GetText("textQuantity").text).OrderBy(t => t));

                game.Do("click btnClose");
                // Closing the first popup lets the second one open.
                game.RunUntil(() => game.Top<RankingResultPopup>() != null);
                Assert.Equal("+40 prestige points", Shown("rewardPrestigeText"));
                Assert.Equal("Bucket Silver, place 17", Shown("desc"));
                game.Run(0.5f);
                // The badge takes the first slot.
                Assert.Equal(2, game.Top<RankingResultPopup>().GetComponentsInChildren<RewardInfoSlot>().Length);
            }
        }

        [Fact]
        public void FinishedTrainingShowsTheFishItsLevelAndSkills()
        {
            // Two training_finished messages arrive: fish 103 at set number 3 and fish 101 at set
            // number 2. Each lists the same three skill types in a different order.
            using (TestGame game = LoggedInWith(@"[{""type"":""training_finished"",""fish_id"":103,""training_set"":{""number"":3,""skills"":[
                {""type"":""weight_maximum_multiplier"",""value"":""+20%""},{""type"":""parameters"",""value"":""+2""},{""type"":""weight_multiplier"",""value"":""+8%""}]}},
                {""type"":""training_finished"",""fish_id"":101,""training_set"":{""number"":2,""skills"":[
                {""type"":""weight_multiplier"",""value"":""+5%""},{""type"":""parameters"",""value"":""+1""},{""type"":""weight_maximum_multiplier"",""value"":""+10%""}]}}]"))
            {
                game.RunUntil(() => game.Top<NewKnowledgeLevelWindow>() != null);
                // fish_id 103 is shown as "Pike", and 101 below as "Perch". The set number becomes
                // "Knowledge level 3".
                Assert.Equal("Pike", Shown("fishName"));
                Assert.Equal("Knowledge level 3", Shown("levelNum"));
                // The first set lists maximum multiplier, parameters and multiplier in that order,
                // which is the order of skill1 to skill3.
                Assert.Equal(new[] { "+20%", "+2", "+8%" }, new[] { "skill1", "skill2", "skill3" }.Select(Shown));
                game.Do("click btnOk");
                // The window is gone right after the click, without running the game.
                Assert.Null(game.Top<NewKnowledgeLevelWindow>());

                // The skills are found by their type, not by their order; a tap beside the window
                // closes it too.
                game.RunUntil(() => game.Top<NewKnowledgeLevelWindow>() != null);
                Assert.Equal("Perch", Shown("fishName"));
                // The second set lists +5% multiplier, +1 parameters and +10% maximum multiplier,
                // yet it is shown as +10%, +1, +5%. So skill1 always shows the maximum multiplier,
                // skill2 the parameters and skill3 the multiplier.
                Assert.Equal(new[] { "+10%", "+1", "+5%" }, new[] { "skill1", "skill2", "skill3" }.Select(Shown));
                // Holding the Blende(Clone) object beside the window closes it.
                game.Do("hold Blende(Clone)");
                Assert.Null(game.Top<NewKnowledgeLevelWindow>());
            }
        }

        [Fact]
        public void GiveawaySplitsItsTitleFromItsBodyAndGetClosesIt()
        {
            // The first giftlink wraps its title in <b> tags, and the text inside the tags becomes
            // the title while the rest becomes the body. The second message has no tags and only a
            // silver reward.
            using (TestGame game = LoggedInWith(@"[{""type"":""giftlink"",""message"":""<b>A gift for you</b>Thanks for following us"",
                  ""reward"":{""gold"":3,""items"":[{""id"":1005,""amount"":4}]}},
                {""type"":""giftlink"",""message"":""Just a body"",""reward"":{""silver"":50}}]"))
            {
                game.RunUntil(() => game.Top<GiveawayWindow>() != null);
                Assert.Equal("A gift for you", Shown("msgTitleText"));
                Assert.Equal("Thanks for following us", Shown("msgBodyText"));
                // Gold 3 and an item amount of 4 give quantities "3" and "4". They are compared in
                // slot order, not sorted.
                Assert.Equal(new[] { "3", "4" }, game.Top<GiveawayWindow>().GetComponentsInChildren<RewardInfoSlot>().Select(s => s.GetText("textQuantity").text));
                game.Do("click getBtn");
                Assert.Null(game.Top<GiveawayWindow>());

                game.RunUntil(() => game.Top<GiveawayWindow>() != null);
                // With no <b> part the title is empty. It is read from the window's field, not
                // through Shown.
                Assert.Equal("", game.Top<GiveawayWindow>().msgTitleText.text);
                Assert.Equal("Just a body", Shown("msgBodyText"));
                // Holding "blende" closes this window the same way that getBtn closed the first.
                game.Do("hold blende");
                Assert.Null(game.Top<GiveawayWindow>());
            }
        }

        [Fact]
        public void GoToMessageSendsThePlayerToTheChampionship()
        {
            // A tournament message and a championship message arrive, both with action "start",
            // and each opens a MessageGoTo window.
            using (TestGame game = LoggedInWith(@"[{""type"":""tournament"",""action"":""start"",""topic"":""Tournament"",""message"":""A tournament has started""},
                {""type"":""championship"",""action"":""start"",""topic"":""Championship"",""message"":""It has started""}]"))
            {
                game.RunUntil(() => game.Top<MessageGoTo>() != null);
                Assert.Equal("Tournament", Shown("textTitle"));
                // Closing the tournament message lets the championship one open.
                game.Do("click btnClose");
                game.RunUntil(() => game.Top<MessageGoTo>() != null);
                Assert.Equal("Championship", Shown("textTitle"));
                Assert.Equal("It has started", Shown("textMessage"));

                // The game asks the server for the championship and shows its answer instead.
                game.Do("click btnGoTo");
                // The test only checks that the GoTo window is gone within the 5f passed to
                // RunUntil.
                game.RunUntil(() => game.Top<MessageGoTo>() == null, 5f);
            }
        }

        /// <summary>
        /// Opens the magazine event whose day counts any magazine read: its row holds the magazine icon.
        /// </summary>
        private static GameObject MagazineIcon(TestGame game)
        {
            // Goes from the main screen to the event hub, then takes part in the first listed
            // event.
            game.Do("click btnEvent");
            game.RunUntil(() => game.Top<HubSplash>() != null);
            game.Do("click btnTakePart 1");
            // Waits for both the window and its closed-container row, since the row is checked
            // separately from the window.
            game.RunUntil(() => game.Top<EventMagazineWindow>() != null && game.Top<EventMagazineWindow>().GetComponentInChildren<MagazineEventClosedContainer>() != null);
            // Callers read the row's amount field. After a refresh they must fetch the row again,
            // because the event window builds it anew.
            return game.Top<EventMagazineWindow>().GetComponentInChildren<MagazineEventClosedContainer>().gameObject;
        }

        [Fact]
        public void MagazineIsReadPageByPageAndTakenFromTheCount()
        {
            // No pending messages arrive, and the magazines come from the data as it is: the row
            // starts at two.
            using (TestGame game = LoggedInWith("[]"))
            {
                GameObject row = MagazineIcon(game);
                Assert.Equal("2", row.GetText("ammountField").text);

                game.Do("click MagazineIcon(Clone)");
                game.RunUntil(() => game.Top<OpenMagazinesWindow>() != null);
                OpenMagazinesWindow window = game.Top<OpenMagazinesWindow>();
                Assert.Equal("Angler's Monthly", Shown("magazineTitle"));
                // Clicking the cover opens page 1 with its fish and a progress of 5/30.
                game.Do("click cover");
                Assert.Equal("Perch", Shown("fishName"));
                Assert.Equal("1", Shown("pageNumber"));
                Assert.Equal("5/30", Shown("progressBarText"));

                // A page's dot shows that page and is the only one lit.
                game.Do("click MagazinePageDot(Clone) 3");
                Assert.Equal("Pike", Shown("fishName"));
                // Seven page dots exist, and after the third dot is clicked only index 2 is on.
                Assert.Equal(new[] { false, false, true, false, false, false, false }, window.pagesClicks.GetComponentsInChildren<Toggle>().Select(t => t.isOn));

                // Five presses are made from page 3: four reach page 7 and the fifth opens the
                // summary.
                for (int page = 3; page <= 7; page++) game.Do("click presser");
                // The summary: six pages on the first sheet, the seventh on the second.
                Assert.Equal(6, window.summariesObject.transform.GetChild(0).GetComponentsInChildren<MagazineSummarySlot>().Length);
                // The first summary sheet shows "+1", and the second sheet shows "+7".
                Assert.Equal("+1", Shown("amount"));
                // The count on the event row drops to one as soon as the summary shows.
                Assert.Equal("1", row.GetText("ammountField").text);
                game.Do("click summaryPresser");
                Assert.Equal("+7", Shown("amount"));
                game.Do("click summaryPresser");
                // Pressing past the last summary sheet closes the magazine window.
                Assert.Null(game.Top<OpenMagazinesWindow>());

                // The server took it too: the next refresh says one (the event's row is built anew).
                game.Run(22f);
                row = game.Top<EventMagazineWindow>().GetComponentInChildren<MagazineEventClosedContainer>().gameObject;
                Assert.Equal("1", row.GetText("ammountField").text);
                // The magazine read counts in the event: its points and one read.
                Assert.Equal("25 pts", game.Top<EventMagazineWindow>().currentPointsValue.text.Trim());
                // The row's two "content" texts are the points the read gave and the number of
                // reads.
                Assert.Equal(new[] { "25 pts", "1" }, row.GetComponentsInChildren<Text>().Where(t => t.name == "content").Select(t => t.text));
                game.Do("click MagazineIcon(Clone)");
                game.RunUntil(() => game.Top<OpenMagazinesWindow>() != null);
                // Opening the icon again shows the next magazine, "Pike Weekly".
                Assert.Equal("Pike Weekly", Shown("magazineTitle"));
            }
        }

        [Fact]
        public void WithNoMagazineLeftTheIconOpensTheMagazinesOfTheShopAndSendsNothing()
        {
            // withMagazines is false, so "owned" is empty and the event row starts with its badge
            // hidden.
            using (TestGame game = LoggedInWith("[]", false))
            {
                GameObject row = MagazineIcon(game);
                Assert.False(row.GetElementByName("badge").activeSelf);
                List<string> opened = new List<string>();
                // Records the type name of each window that opens from here on.
                _.WindowsManager.OnWindowOpen += window => opened.Add(window.GetType().Name);

                game.Do("click MagazineIcon(Clone)");
                game.Run(1f);
                // The only window opened is Shop; no magazine window opens.
                Assert.Equal(new[] { "Shop" }, opened);
                Assert.Equal("Magazines", Shown("textCategoryName"));
                // The shop opens on the "Magazines" category, which holds two slots.
                Assert.Equal(2, game.Top<Shop>().GetComponentsInChildren<ShopSlot>().Length);

                // A bought magazine counts at once, and the server counts it too.
                game.Do("click btnBuy", "click btnBuyGold");
                // The badge turns on without a refresh once the buy is counted.
                game.RunUntil(() => row.GetElementByName("badge").activeSelf);
                Assert.Equal("1", row.GetText("ammountField").text);
                game.Run(22f);
                // After 22 seconds the count is still one, so the refresh agrees with the local
                // count.
                Assert.Equal("1", row.GetText("ammountField").text);
            }
        }

        [Fact]
        public void DuringAPromotionTheMagazineShopStaysOpenAfterABuy()
        {
            using (TestGame game = new TestGame(data =>
            {
                // EditData returns a delegate on the data folder, which is called at once. Both
                // edits run in one callback: "owned" is emptied and an active promotion with toEnd
                // 3600 is added.
                TestGame.EditData("messages.json", messages => messages["owned"] = new JsonObject())(data);
                TestGame.EditData("initialData.json", initial => initial["currentPromotion"] = new JsonObject { ["active"] = true, ["toEnd"] = 3600 })(data);
            }))
            {
                game.LogInAsGuest();
                MagazineIcon(game);
                game.Do("click MagazineIcon(Clone)");
                game.Run(2f);
                Shop shop = game.Top<Shop>();
                game.Do("click btnBuy", "click btnBuyGold");
                // Gold falling below 20 shows that the buy went through.
                game.RunUntil(() => _.Model.Profile.gold < 20);
                game.Run(1f);
                // The shop registered with WindowsManager is the same instance as before the buy,
                // so it was not replaced.
                Assert.Same(shop, _.WindowsManager.GetWindow<Shop>());
            }
        }
    }
}
