/*
 * Tests the club screens end to end: the list and search, joining and applying, creating, editing
 * and deleting a club, members and applications, chat, boost gifts, club support packs, the shared
 * bonus and the ranking. Data wraps an edit of player.json and clubs.json into the step that
 * TestGame runs on the server data before start. LeaderOfPikeHunters and LevelFive are two such
 * prepared edits. Helpers read components under Host.Screen.Top by object name. OpenClubs and
 * NextPage return only once the page's content is built, so assertions made right after them see
 * loaded rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ClubTests
    {
        /// <summary>
        /// Changes the player (player.json) and the clubs (clubs.json) before the game starts.
        /// </summary>
        private static Action<string> Data(Action<JsonNode, JsonNode> change)
        {
            // Both files are read, changed and written back together, even when the change touches
            // only one of them.
            return dir =>
            {
                string playerFile = Path.Combine(dir, "player.json"), clubsFile = Path.Combine(dir, "clubs.json");
                JsonNode player = JsonNode.Parse(File.ReadAllText(playerFile)), clubs = JsonNode.Parse(File.ReadAllText(clubsFile));
                change(player, clubs);
                File.WriteAllText(playerFile, player.ToJsonString());
                File.WriteAllText(clubsFile, clubs.ToJsonString());
            };
        }

        /// <summary>
        /// The player leads Pike Hunters (Anna and Ben are its members); Eva and Finn applied ten
        /// minutes ago.
        /// </summary>
        private static readonly Action<string> LeaderOfPikeHunters = Data((player, clubs) =>
        {
            // The player becomes leader of club 1, with 3 gift points and no pending boost
            // request.
            player["clubInfo"] = JsonNode.Parse("{\"id\":1,\"name\":\"Pike Hunters\",\"symbol\":{\"id\":1,\"url\":\"/clubs/pike.png\"}}");
            player["clubPersonal"] = JsonNode.Parse("{\"id\":1,\"member\":{\"type\":\"leader\"},\"buff\":{\"points\":3,\"request\":null}}");
            JsonNode club = clubs["clubs"][0];
            // The club's first listed member is turned into a plain member, so the player added
            // below is the club's only leader.
            club["members"][0]["type"] = "member";
            // Adds the logged-in guest to the member list as leader, with 10 points.
            club["members"].AsArray().Add(JsonNode.Parse("{\"id\":\"guest_stand-in-device\",\"type\":\"leader\",\"points\":10,\"sent\":0,\"received\":0}"));
            // Application times are Unix seconds 600 before now, which the applications page shows
            // as "Applied 10 min ago".
            long tenMinutesAgo = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 600;
            club["applications"] = JsonNode.Parse("[{\"id\":\"eel_eva\",\"at\":" + tenMinutesAgo + "},{\"id\":\"perch_finn\",\"at\":" + tenMinutesAgo + "}]");
        });

        /// <summary>
        /// Level 5 is enough to reach the create page, which lockedFeatures locks below that level.
        /// </summary>
        private static readonly Action<string> LevelFive = Data((player, clubs) => player["level"] = 5);

        private static ProfileDTO Profile
        {
            get { return _.Model.Profile; }
        }

        /// <summary>
        /// The title of the page now shown in the top window.
        /// </summary>
        private static string PageTitle
        {
            get { return Host.Screen.Top.GetText("textPages").text; }
        }

        private static T[] Shown<T>() where T : Component
        {
            return Host.Screen.Top.GetComponentsInChildren<T>();
        }

        /// <summary>The list's rows (ClubPreview, internal to the game).</summary>
        private static WindowElement[] Previews()
        {
            // Rows are matched by the runtime type's name because ClubPreview is internal to the
            // game; a renamed type would make this return nothing and the waits time out.
            return Shown<WindowElement>().Where(e => e.GetType().Name == "ClubPreview").ToArray();
        }

        private static WindowElement Preview(string club)
        {
            // Single throws if the club is missing from the list or appears in it twice.
            return Previews().Single(p => p.GetText("clubName").text == club);
        }

        private static bool Active(Component part, string name)
        {
            // Only activeSelf is checked, so an element under a hidden parent still counts as
            // active.
            return part.gameObject.GetElementByName(name).activeSelf;
        }

        private static void Click(Component part, string button)
        {
            // Invokes onClick directly on the button inside this one part, bypassing Do's lookup
            // by name and index; rows whose buttons share a name need this.
            part.gameObject.GetElementByName<Button>(button).onClick.Invoke();
        }

        private static string[] Texts(string name)
        {
            // Every text with this object name under the top window, in hierarchy order.
            return Shown<Text>().Where(t => t.name == name).Select(t => t.text).ToArray();
        }

        /// <summary>The club button, then the first page (the list, or the player's club) loaded.</summary>
        private static void OpenClubs(TestGame game)
        {
            game.Do("click btnClub");
            // A player outside a club gets the list and a member gets the club details; either one
            // ends the wait.
            game.RunUntil(() => game.Top<ClubWindow>() != null && (Previews().Length > 0 || Shown<ClubDetails>().Length > 0));
        }

        /// <summary>The next (or previous) page, once loaded.</summary>
        private static void NextPage<T>(TestGame game, string arrow = "btnArrowPagesRight") where T : Component
        {
            game.Do("click " + arrow);
            // Waits for the new page's component, then runs a tenth of a second more so its
            // content is filled in.
            game.RunUntil(() => game.Top<ClubWindow>() != null && Shown<T>().Length > 0);
            game.Run(0.1f);
        }

        private static void JoinPikeHuntersAndOpenTheChat(TestGame game)
        {
            OpenClubs(game);
            // Pike Hunters takes members directly, and joining reopens the window on the club's
            // details.
            Click(Preview("Pike Hunters"), "join");
            game.RunUntil(() => game.Top<ClubWindow>() != null && Shown<ClubDetails>().Length > 0);
            // The pages run details, members, chat, in that order.
            NextPage<ClubListOfMembers>(game);
            NextPage<ClubShoutboxWindow>(game);
            // Half a second more lets the chat messages arrive.
            game.Run(0.5f);
        }

        /// <summary>
        /// Looks at the three clubs as a level-1 guest, then uses the search page.
        /// </summary>
        [Fact]
        public void TheListShowsEachClubsLevelMembersAndButtonsAndTheSearchFindsByName()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenClubs(game);
                Assert.Equal("Find a club", PageTitle);
                WindowElement pike = Preview("Pike Hunters"), carp = Preview("Carp Lords"), deep = Preview("Deep Divers");
                Assert.Equal("Level: 1", pike.GetText("reqLevelText").text);
                // Pike Hunters has two of its fifty places taken.
                Assert.Equal("Members: 2/50", pike.GetText("clubbersText").text);
                // Each row shows only one of join or apply: Pike Hunters offers join and Carp
                // Lords offers apply.
                Assert.True(Active(pike, "join"));
                Assert.False(Active(pike, "apply"));
                Assert.True(Active(carp, "apply"));
                Assert.False(Active(carp, "join"));
                // Deep Divers asks for level 20: a player of level 1 may neither join nor apply.
                Assert.False(Active(deep, "join"));
                Assert.False(Active(deep, "apply"));

                NextPage<ClubSearchCategoryPage>(game);
                Assert.Equal("Search", PageTitle);
                // The search page starts with no rows.
                Assert.Empty(Previews());
                // Below the create page's level (lockedFeatures: 5) search is the last page.
                Assert.False(Active(game.Top<ClubWindow>(), "btnArrowPagesRight"));
                // Searching for "carp" brings back only Carp Lords.
                game.Do("type inputSearch carp", "click btnSearch");
                game.RunUntil(() => Previews().Length > 0);
                Assert.Equal(new[] { "Carp Lords" }, Texts("clubName"));
            }
        }

        [Fact]
        public void ApplyingHidesTheButtonAndJoiningReopensTheWindowOnTheClub()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenClubs(game);
                WindowElement carp = Preview("Carp Lords");
                Click(carp, "apply");
                // The apply button hides only after a reply, so the fact waits for it instead of
                // asserting at once.
                game.RunUntil(() => !Active(carp, "apply"));

                Click(Preview("Pike Hunters"), "join");
                game.RunUntil(() => game.Top<ClubWindow>() != null && Shown<ClubDetails>().Length > 0);
                // After joining, the profile names the club.
                Assert.True(Profile.IsInClub());
                Assert.Equal("Pike Hunters", Profile.clubInfo.name);
                Assert.Equal("We chase the big ones.", Texts("clubDescriptionText").Single());
                // 3/50 counts the two members plus the joining player, and the player has 3 gift
                // points to send.
                Assert.Equal("3/50", Texts("txtMembersCount").Single());
                Assert.Equal("3", Texts("txtGiftNoAmt").Single());
                Assert.True(Active(Shown<ClubDetails>().Single(), "btnLeaveClub"));
            }
        }

        [Fact]
        public void AnotherClubsInfoShowsItsDetailsAndMembers()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenClubs(game);
                // Clicks the info button inside the Carp Lords row.
                Click(Preview("Carp Lords").GetComponentInChildren<SmallButton>(), "SmallButton");
                game.RunUntil(() => game.Top<ClubWindow>() != null && Shown<ClubDetails>().Length > 0);
                Assert.Equal("Patience wins.", Texts("clubDescriptionText").Single());
                // As a non-member the player sees the club's private type and neither the leave
                // nor the edit button.
                Assert.Equal("private", Texts("txtClubTypeDesc").Single());
                Assert.Equal("Carp Lords", Texts("textClubName").Last());
                Assert.False(Active(Shown<ClubDetails>().Single(), "btnLeaveClub"));
                Assert.False(Active(Shown<ClubDetails>().Single(), "editClubButton"));

                NextPage<ClubListOfMembers>(game);
                // Waits for the member names, which load after the page itself.
                game.RunUntil(() => Texts("textPlayerName").Contains("Dan"));
                Assert.Equal(new[] { "Cleo", "Dan" }, Texts("textPlayerName").OrderBy(n => n));
                Assert.Contains("Leader", Texts("memberTypeText"));
                // A non-member gets no remove buttons.
                Assert.DoesNotContain(Shown<Button>(), b => b.name == "removeButton");
            }
        }

        [Fact]
        public void CreatingAClubMakesThePlayerItsLeaderWithTheChosenValues()
        {
            // Starts at level 5, so the create page can be reached after the search page.
            using (TestGame game = new TestGame(LevelFive))
            {
                game.LogInAsGuest();
                OpenClubs(game);
                NextPage<ClubSearchCategoryPage>(game);
                NextPage<ClubWindowCreate>(game);
                Assert.Equal("Create a club", PageTitle);
                Assert.Equal("Name: 3-25 characters", Texts("whenEmptyText").Single());

                game.Do("click clubSymbolImage");
                // The symbol picker offers three choices; picking the second keeps ClubWindow on
                // top.
                Assert.Equal(3, Shown<Button>().Count(b => b.name == "New Game Object"));
                game.Do("click New Game Object 2");
                Assert.NotNull(game.Top<ClubWindow>());
                // The minimum level snaps to a multiple of five, and never below 1.
                game.Do("slide clubMinLevelSlider 2");
                // A slider value of 2 ends up as 1, and 23 later shows as 25 on the details page.
                Assert.Equal(1, Host.Screen.Find<Slider>("clubMinLevelSlider").value);
                game.Do("type namePanelInputField Bream Team", "type nameDescriptionInputField Friends of the bream",
                    "slide clubMinLevelSlider 23", "slide clubTypeSlider 1");
                // A club type slider value of 1 reads as Private.
                Assert.Equal("Private", Texts("textClubType").Single());
                game.Do("click createButton");
                // Creating closes to the main screen with the player already in the club as its
                // leader.
                game.RunUntil(() => game.Top<MainScreenWindow>() != null && Profile.IsInClub());
                Assert.Equal("leader", Profile.clubPersonal.member.type);
                // A later reply brings the server's player: the new leader has no boosts to give there either.
                game.Do("click btnDaily", "click okButton");
                // Waits for the daily reward's text before dismissing it, so the reply carrying
                // the server's player has come.
                game.RunUntil(() => Host.Screen.Find<Text>("osText") != null);
                game.Do("click okButton");

                OpenClubs(game);
                // Once the server's player has arrived, the new leader has 0 gifts to send.
                Assert.Equal("0", Texts("txtGiftNoAmt").Single());
                Assert.Equal("Bream Team", Texts("textClubName").Last());
                Assert.Equal("Friends of the bream", Texts("clubDescriptionText").Single());
                // The minimum level of 23 chosen earlier is stored as 25.
                Assert.Equal("25", Texts("txtLevel").Single());
                Assert.Equal("private", Texts("txtClubTypeDesc").Single());
                // The leader may see the applications: the fourth page.
                NextPage<ClubListOfMembers>(game);
                NextPage<ClubShoutboxWindow>(game);
                NextPage<ClubListOfApplicants>(game);
            }
        }

        [Fact]
        public void TheLeaderEditsTheClubAndThenDeletesIt()
        {
            // As leader of Pike Hunters, the player edits the description and type, then deletes
            // the club.
            using (TestGame game = new TestGame(LeaderOfPikeHunters))
            {
                game.LogInAsGuest();
                OpenClubs(game);
                game.Do("click editClubButton");
                game.RunUntil(() => game.Top<StandaloneTabWindow>() != null && Shown<ClubWindowCreate>().Length > 0);
                Assert.Equal("Pike Hunters", Texts("textClubName").Single());
                // The club's name cannot be changed when editing.
                Assert.False(Host.Screen.Find<InputField>("namePanelInputField").interactable);
                Assert.Equal("We chase the big ones.", Host.Screen.Find<InputField>("nameDescriptionInputField").text);
                game.Do("type nameDescriptionInputField Only pikes here", "slide clubTypeSlider 1", "click saveButton");
                // Waits until the details page shows exactly the new description.
                game.RunUntil(() => game.Top<ClubWindow>() != null && Texts("clubDescriptionText").SequenceEqual(new[] { "Only pikes here" }));
                // Saving closes the standalone edit window.
                Assert.Null(_.WindowsManager.GetWindow<StandaloneTabWindow>());
                Assert.Equal("private", Texts("txtClubTypeDesc").Single());

                game.Do("click editClubButton");
                game.RunUntil(() => game.Top<StandaloneTabWindow>() != null && Shown<ClubWindowCreate>().Length > 0);
                // Deleting asks for confirmation, and btnYes gives it.
                game.Do("click deleteButton", "click btnYes");
                // After deletion the player is back on the main screen and no longer in a club.
                game.RunUntil(() => game.Top<MainScreenWindow>() != null && !Profile.IsInClub());
                OpenClubs(game);
                Assert.DoesNotContain("Pike Hunters", Texts("clubName"));
            }
        }

        /// <summary>
        /// Joins Pike Hunters and leaves again with confirmation.
        /// </summary>
        [Fact]
        public void LeavingTheClubShowsTheListAgain()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenClubs(game);
                Click(Preview("Pike Hunters"), "join");
                game.RunUntil(() => game.Top<ClubWindow>() != null && Shown<ClubDetails>().Length > 0);
                game.Do("click btnLeaveClub", "click btnYes");
                // All three clubs are listed again, and the Pike Hunters count is back to 2/50.
                game.RunUntil(() => game.Top<ClubWindow>() != null && Previews().Length == 3);
                Assert.False(Profile.IsInClub());
                Assert.Equal("Members: 2/50", Preview("Pike Hunters").GetText("clubbersText").text);
            }
        }

        [Fact]
        public void TheLastMemberLeavingRemovesTheClub()
        {
            // Makes the player the only member and leader of Deep Divers, the third club in
            // clubs.json.
            using (TestGame game = new TestGame(Data((player, clubs) =>
            {
                player["clubInfo"] = JsonNode.Parse("{\"id\":3,\"name\":\"Deep Divers\",\"symbol\":{\"id\":3,\"url\":\"/clubs/trout.png\"}}");
                player["clubPersonal"] = JsonNode.Parse("{\"id\":3,\"member\":{\"type\":\"leader\"},\"buff\":{\"points\":0,\"request\":null}}");
                clubs["clubs"][2]["members"] = JsonNode.Parse("[{\"id\":\"guest_stand-in-device\",\"type\":\"leader\",\"points\":0,\"sent\":0,\"received\":0}]");
            })))
            {
                game.LogInAsGuest();
                OpenClubs(game);
                game.Do("click btnLeaveClub", "click btnYes");
                game.RunUntil(() => game.Top<ClubWindow>() != null && Previews().Length > 0);
                Assert.False(Profile.IsInClub());
                // Deep Divers is gone from the list and only the other two clubs remain.
                Assert.Equal(new[] { "Carp Lords", "Pike Hunters" }, Texts("clubName").OrderBy(n => n));
            }
        }

        [Fact]
        public void TheLeaderAcceptsOneApplicantAndRejectsTheOther()
        {
            // The leader opens the fourth page, applications, where two applicants wait.
            using (TestGame game = new TestGame(LeaderOfPikeHunters))
            {
                game.LogInAsGuest();
                OpenClubs(game);
                NextPage<ClubListOfMembers>(game);
                NextPage<ClubShoutboxWindow>(game);
                NextPage<ClubListOfApplicants>(game);
                // Waits until both applicants' names are shown.
                game.RunUntil(() => Texts("textPlayerName").Length == 2);
                Assert.Equal("Applications", PageTitle);
                Assert.Equal(new[] { "Applied 10 min ago", "Applied 10 min ago" }, Texts("whenAppliedText"));

                // Picks the applicant's row by name, so accept is clicked inside that row.
                RankingBestFishSlot eva = Shown<RankingBestFishSlot>().Single(s => s.GetText("textPlayerName").text == "Eva");
                Click(eva, "acceptButton");
                // After accepting, only the other applicant remains, and the page stays on
                // Applications.
                game.RunUntil(() => game.Top<ClubWindow>() != null && Texts("textPlayerName").SequenceEqual(new[] { "Finn" }));
                Assert.Equal("Applications", PageTitle);
                // With one row left, rejectButton found by name alone is unambiguous.
                game.Do("click rejectButton");
                game.RunUntil(() => game.Top<ClubWindow>() != null && Shown<ClubListOfApplicants>().Length > 0 && Texts("textPlayerName").Length == 0);

                // Two pages back to members: the accepted applicant is listed and the rejected one
                // is not.
                NextPage<ClubShoutboxWindow>(game, "btnArrowPagesLeft");
                NextPage<ClubListOfMembers>(game, "btnArrowPagesLeft");
                game.RunUntil(() => Texts("textPlayerName").Contains("Eva"));
                Assert.DoesNotContain("Finn", Texts("textPlayerName"));
            }
        }

        [Fact]
        public void TheLeaderRemovesAMemberAfterConfirming()
        {
            // The leader opens the member list of Pike Hunters.
            using (TestGame game = new TestGame(LeaderOfPikeHunters))
            {
                game.LogInAsGuest();
                OpenClubs(game);
                NextPage<ClubListOfMembers>(game);
                game.RunUntil(() => Texts("textPlayerName").Contains("Ben"));
                // Everyone but the leader himself may be removed.
                Assert.Equal(2, Shown<Button>().Count(b => b.name == "removeButton"));
                Assert.Equal("Leader", Shown<RankingBestFishSlot>().Single(s => s.GetText("textPlayerName").text == "Angler").GetText("memberTypeText").text);

                // Removing asks first: a YesNoWindow comes on top before anything is sent.
                Click(Shown<RankingBestFishSlot>().Single(s => s.GetText("textPlayerName").text == "Ben"), "removeButton");
                Assert.NotNull(game.Top<YesNoWindow>());
                game.Do("click btnYes");
                // The list drops from three names to two.
                game.RunUntil(() => game.Top<ClubWindow>() != null && Texts("textPlayerName").Length == 2 && !Texts("textPlayerName").Contains("Ben"));
            }
        }

        [Fact]
        public void TheChatShowsTheClubsMessagesAndSendsOnlyAText()
        {
            // Joins Pike Hunters, reads the chat, opens an author's profile and sends a message.
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                JoinPikeHuntersAndOpenTheChat(game);
                Assert.Equal("Chat", PageTitle);
                // Some message texts first contain "{"; the wait ends when none does.
                game.RunUntil(() => !Texts("chatElementText").Any(t => t.Contains("{")));
                string[] chat = Texts("chatElementText");
                Assert.Equal(3, chat.Length);
                // Messages come oldest first, and the first one is two hours old.
                Assert.EndsWith("Anna: Welcome, anglers!", chat[0]);
                Assert.EndsWith("Ben asks the club for a boost", chat[1]);
                Assert.EndsWith("Anna sent a boost to Ben", chat[2]);
                Assert.StartsWith("2h ago", chat[0]);
                // An author's avatar opens his profile.
                game.Do("click btn 1");
                game.RunUntil(() => game.Top<ProfileCategories>() != null);
                // The profile shows the author's name and album points.
                Assert.Equal(new[] { "Anna", "240 pts" }, new[] { "textPlayerName", "textAlbumPoints" }.Select(n => game.Top<ProfileCategories>().GetText(n).text));
                game.Do("back");

                // An empty prompt sends nothing, so no waiting window appears.
                game.Do("click btnSendChat");
                Assert.Null(game.Top<WaitForServer>());
                game.Do("type promptText Tight lines!", "click btnSendChat");
                // The sent text becomes the fourth message.
                game.RunUntil(() => Texts("chatElementText").Length == 4);
                Assert.EndsWith("Tight lines!", Texts("chatElementText")[3]);
            }
        }

        [Fact]
        public void AskingForABoostStartsTheCooldown()
        {
            // Joins Pike Hunters and asks the club for a boost from the chat.
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                JoinPikeHuntersAndOpenTheChat(game);
                game.Do("click askForGiftButton");
                // The request adds a fourth chat message.
                game.RunUntil(() => Texts("chatElementText").Length == 4);
                game.Run(1.5f);
                // After 1.5 s the button is disabled, with a countdown from one hour such as
                // 00:59:58.
                Assert.False(Host.Screen.Find<Button>("askForGiftButton").interactable);
                Assert.StartsWith("Ask for a boost\n00:59:5", Texts("askForGiftText").Single());
                Assert.EndsWith("(your request)", Texts("chatElementText")[3]);
                // The second gift button belongs to the player's own request, which has no gifts
                // yet: 0/3.
                Assert.Equal("0/3", Texts("giftButtonText")[1]);
            }
        }

        [Fact]
        public void SendingABoostToARequestTakesAGiftPoint()
        {
            // Joins Pike Hunters and sends a boost to the request already in the chat.
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                JoinPikeHuntersAndOpenTheChat(game);
                // The existing request has 1 of its 3 gifts.
                Assert.Equal("1/3", Texts("giftButtonText").Single());
                game.Do("click giftButton");
                game.RunUntil(() => game.Top<MessageSmallElements>() != null);
                // There are two boosts to choose from, at 25% and 50%; the second one's info names
                // the xp item.
                Assert.Equal(new[] { "25%", "50%" }, Texts("textQuantity"));
                game.Do("click RewardInfoSlot 2");
                Assert.Equal("Experience Elixir", game.Top<ShopItemInfo>().GetText("textName").text);
                game.Do("click btnSendClubBuff");
                game.RunUntil(() => game.Top<ClubWindow>() != null && Texts("chatElementText").Length == 4);
                // Gift points fall from 3 to 2, the request shows 2/3, and the player's gift
                // button is disabled for it.
                Assert.Equal("2", Texts("giftsToSendNumberText").Single());
                Assert.Equal(2, Profile.clubPersonal.buff.points);
                Assert.Equal("2/3", Texts("giftButtonText").Single());
                Assert.False(Host.Screen.Find<Button>("giftButton").interactable);
                // The request's chat line is relabelled only after a later update, so the fact
                // waits for it.
                game.RunUntil(() => Texts("chatElementText")[1].EndsWith("(you sent a boost)"));
            }
        }

        [Fact]
        public void WithNoGiftPointsLeftTheServersMessageShows()
        {
            // With buffPoints at 0 in clubs.json the gift is refused, and the reply's message is
            // shown.
            using (TestGame game = new TestGame(Data((player, clubs) => clubs["buffPoints"] = 0)))
            {
                game.LogInAsGuest();
                JoinPikeHuntersAndOpenTheChat(game);
                game.Do("click giftButton");
                game.RunUntil(() => game.Top<MessageSmallWindow>() != null);
                Assert.Equal("You have no boosts left to send.", game.Top<MessageSmallWindow>().GetText("textMessage").text);
            }
        }

        [Fact]
        public void SupportingTheClubDrawsTheBonusOfABoughtPackOrElseOffersThePacks()
        {
            // Covers both sides of the support button: drawing the bonus of a bought pack, and
            // offering the packs once that bonus is drawn.
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                // A pack with a club bonus, bought outside a club: the lottery's confirm opens the
                // club list, and joining there leaves the lottery on top.
                UnityPurchasing.PayPurchases = true;
                // Purchases are treated as paid both in the store and on the test server, so the
                // pack's purchase completes.
                game.Server.PurchasesPaid = true;
                // The gold panel opens the purchase shop, and the second pack is bought.
                game.Do("click goldPanel");
                game.RunUntil(() => game.Top<IapShopWindow>() != null);
                game.Do("click btnBuy 2");
                game.RunUntil(() => game.Top<RatingWindow>() != null);
                // Closes the rating window first, then confirms the lottery.
                game.Do("click btnClose", "click btnConfirm");
                game.RunUntil(() => game.Top<ClubWindow>() != null && Previews().Length > 0);
                Assert.Equal("Find a club", PageTitle);
                Click(Preview("Pike Hunters"), "join");
                // Joining leaves the lottery on top; back closes it.
                game.RunUntil(() => game.Top<GoldpackLottery>() != null && Profile.IsInClub());
                game.Do("back");

                OpenClubs(game);
                NextPage<ClubListOfMembers>(game);
                NextPage<ClubShoutboxWindow>(game);
                // While the bonus is undrawn, supporting the club opens the lottery.
                game.Do("click btnSupportYourClub");
                game.RunUntil(() => game.Top<GoldpackLottery>() != null);
                GoldpackLottery lottery = game.Top<GoldpackLottery>();
                // The amount stays hidden until a box is picked; picking qMark 1 makes the confirm
                // button usable.
                Assert.False(lottery.GetElementByName("textAmount").activeSelf);
                game.Do("click qMark 1");
                game.RunUntil(() => lottery.GetElementByName<Button>("btnConfirm").interactable);
                game.Do("click btnConfirm");
                game.RunUntil(() => game.Top<ClubWindow>() != null);

                // The bonus is drawn: supporting the club now offers the packs.
                game.Do("click btnSupportYourClub");
                game.RunUntil(() => game.Top<IapShopWindow>() != null);
            }
        }

        [Fact]
        public void ABonusSharedByAClubmateOpensTheClubBonusWindow()
        {
            // Joining Pike Hunters brings the club bonus window within 40 s; its text fills in
            // later, so the fact waits for it.
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenClubs(game);
                Click(Preview("Pike Hunters"), "join");
                game.RunUntil(() => game.Top<ClubBonusWindow>() != null, 40f);
                game.RunUntil(() => Texts("textDragons").Single().StartsWith("Anna"));
                Assert.Equal("Anna supported the club: here is your share!", Texts("textDragons").Single());
                // The shared bonus shows level 14.
                Assert.Equal("14", Texts("textLevel").Single());
            }
        }

        [Fact]
        public void TheClubRankingCountsDownAndGivesRewardsOnlyToTheRewardedPlaces()
        {
            // Joins Pike Hunters and opens the club ranking.
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenClubs(game);
                Click(Preview("Pike Hunters"), "join");
                game.RunUntil(() => game.Top<ClubWindow>() != null && Shown<ClubDetails>().Length > 0);
                game.Do("click btnRanking");
                game.RunUntil(() => game.Top<ClubRanking>() != null);
                ClubRanking ranking = game.Top<ClubRanking>();
                // The timer starts at a full 24 hours.
                Assert.Equal("Ends in 24:00:00", ranking.GetText("textTimer").text);
                // The player's club also has its own slot apart from the list.
                Assert.Equal("Pike Hunters", ranking.GetElementByName("yourClubSlot").GetComponentInChildren<RankingBestFishSlot>().GetText("textClubName").text);
                RankingBestFishSlot[] rows = ranking.GetElementByName("content").GetComponentsInChildren<RankingBestFishSlot>();
                // Two places have rewards: the third club's row has no trophy button.
                Assert.Equal(new[] { "1 Deep Divers True", "2 Pike Hunters True", "3 Carp Lords False" },
                    rows.Select(r => r.GetText("textPlace").text + " " + r.GetText("textClubName").text + " " + Active(r, "trophiesButton")).OrderBy(r => r));
                // Two seconds later the timer has dropped below 24 hours, for example to 23:59:58.
                game.Run(2f);
                Assert.StartsWith("Ends in 23:59:5", ranking.GetText("textTimer").text);
                // The first-place row's info button opens its prizes, which start at place 1.
                Click(rows.Single(r => r.GetText("textClubName").text == "Deep Divers").GetComponentInChildren<SmallButton>(), "SmallButton");
                Assert.Equal("1", game.Top<Prizes>().GetComponentInChildren<PrizesItem>().GetText("textPlace").text);
            }
        }
    }
}
