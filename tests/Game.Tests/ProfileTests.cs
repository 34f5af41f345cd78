/*
 * Checks the profile, talent, trophy and ranking screens by driving the game's UI. Each test
 * creates a TestGame, sometimes with a data edit through TestGame.EditData, and logs in as the
 * angler account or as a guest. It then clicks through the screens with game.Do and compares texts
 * found on screen. OpenMyProfile, OpenPatience, OpenMyTrophies and OpenRanking handle the
 * navigation, and Text, Shown, Texts and Rows read the screen. Most steps run half a second of
 * game time after a click before reading, so that the page has been filled.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// The own profile from the friends panel, on the page that many arrow clicks away.
        /// </summary>
        private static void OpenMyProfile(TestGame game, string arrow = null, int clicks = 0)
        {
            // Opens the friends panel, then the player's own profile button, and waits until
            // ProfileCategories is on top.
            game.Do("click btnFriends", "click btnPlayerProfile");
            game.RunUntil(() => game.Top<ProfileCategories>() != null);
            // With clicks at 0 the arrow is never used, so the null default is never sent.
            for (int i = 0; i < clicks; i++) game.Do("click " + arrow);
            game.Run(0.5f);
        }

        private static string Text(string name, int nth = 1)
        {
            // nth picks among texts that share a name; for example Text("textTalentLevel", 2)
            // reads the second one, and 1 is the default.
            return Host.Screen.Find<Text>(name, nth).text;
        }

        private static bool Shown(string name)
        {
            // Returns true when Host.Screen finds an object of that name. The tests use it to
            // check whether a button or panel is present.
            return Host.Screen.Find<Transform>(name) != null;
        }

        private static string[] Texts<T>(string name) where T : Component
        {
            // Each component T found in the top window gives the text of its child named name, in
            // hierarchy order.
            return Host.Screen.Top.GetComponentsInChildren<T>().Select(s => s.gameObject.GetText(name).text).ToArray();
        }

        /// <summary>
        /// The angler's friends are the newbie and the pike master (accounts.json); "btn 2" is the
        /// newbie's avatar on the friends panel.
        /// </summary>
        [Fact]
        public void ProfilesShowRankPointsEloAndBiggestFishThenBadges()
        {
            using (TestGame game = new TestGame())
            {
                // Logs in as the angler, whose own profile is read first.
                game.LogInAs("angler");
                OpenMyProfile(game);
                Assert.Equal("Profile", Text("textPages"));
                Assert.Equal(new[] { "Novice", "40 pts", "0 pts", "Bronze", "Perch", "1.250 kg" },
                    new[] { "textRankName", "textAlbumPoints", "textEloPoints", "textEloRank", "textBiggestFishName", "textWeight" }.Select(n => Text(n)));
                // The player's own profile offers no gift button, while a friend's profile does.
                Assert.False(Shown("buttonGift"));
                game.Do("click btnClose", "click btn 2");
                game.RunUntil(() => game.Top<ProfileCategories>() != null);
                game.Run(0.5f);
                Assert.Equal(new[] { "Newbie", "1250 pts", "Silver", "Perch" }, new[] { "textPlayerName", "textEloPoints", "textEloRank", "textBiggestFishName" }.Select(n => Text(n)));
                Assert.True(Shown("buttonGift"));
                // Two clicks to the right move from the profile page to the badges page.
                game.Do("click btnRight", "click btnRight");
                game.Run(0.5f);
                Assert.Equal("Badges", Text("textPages"));
                Assert.Equal("Joined the lakes", Text("textDesc"));
            }
        }

        [Fact]
        public void OnADeviceWithADecimalCommaTheBiggestFishWeighsTheSame()
        {
            // The culture is saved and restored in finally, so later tests run with it even when
            // an assertion fails.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // pl-PL writes decimals with a comma, yet the weight must still read "1.250 kg".
            CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
            try
            {
                using (TestGame game = new TestGame())
                {
                    game.LogInAs("angler");
                    OpenMyProfile(game);
                    Assert.Equal("1.250 kg", game.Top<ProfileCategories>().GetComponentInChildren<PlayerInfo>().GetText("textWeight").text);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AlbumPagesMainTrainingAndContinentForMeOnlyMainAndContinentForAFriend()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAs("angler");
                // One click to the right opens the album page, which shows 40 points and place 7.
                OpenMyProfile(game, "btnRight", 1);
                Assert.Equal(new[] { "Points: 40", "Place: 7" }, new[] { Text("textPoints"), Text("textPlace") });
                game.Do("click btnAlbumRight");
                game.Run(0.5f);
                Assert.Equal("Fish in training", Text("albumTextPages"));
                // The fish that is training (boosts.json), caught or not.
                Assert.Equal(new[] { "Roach" }, Texts<FishInfoSlot>("textName"));
                // The album's second page lists the fish in training, and its third page lists the
                // fish of Europe.
                game.Do("click btnAlbumRight");
                game.Run(0.5f);
                Assert.Equal("Europe", Text("albumTextPages"));
                Assert.Equal(new[] { "Chub", "Perch", "Pike", "Roach", "Trout" }, Texts<FishInfoSlot>("textName").OrderBy(n => n));
                // The continent's page keeps the fishery's training.
                Assert.NotNull(_.Model.FisheryModel.GetFishery(1).fishes.Single(f => f.id == 102).training);
                // North America's id (3) is the page count less one; its page still shows its fish.
                game.Do("click btnAlbumRight");
                game.Run(0.5f);
                // The last page lists the four North American fish, compared after sorting.
                Assert.Equal(new[] { "Bass", "Cod", "Eel", "Zander" }, Texts<FishInfoSlot>("textName").OrderBy(n => n));
                // Closes the profile and opens the newbie's profile through the friends panel.
                game.Do("click btnClose", "click btn 2");
                game.RunUntil(() => game.Top<ProfileCategories>() != null);
                game.Do("click btnRight");
                game.Run(0.5f);
                Assert.Equal("Points: 40", Text("textPoints"));
                game.Do("click btnAlbumRight");
                // On a friend's album one click moves from the main page straight to Europe,
                // because there is no training page.
                game.Run(0.5f);
                Assert.Equal("Europe", Text("albumTextPages"));
            }
        }

        [Fact]
        public void AnAlbumPageKeepsItsOwnFishWhenTheTabMovesOnBeforeTheyCome()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAs("angler");
                OpenMyProfile(game, "btnRight", 1);
                // Both album clicks are made before any game time runs, then half a second lets
                // Europe's fish arrive.
                game.Do("click btnAlbumRight", "click btnAlbumRight");
                game.Run(0.5f);
                Assert.Equal("Europe", Text("albumTextPages"));
                Assert.Equal(new[] { "Chub", "Perch", "Pike", "Roach", "Trout" }, Texts<FishInfoSlot>("textName").OrderBy(n => n));
                // Moving back is read at once, without running the game: the training page still
                // shows only Roach.
                game.Do("click btnAlbumLeft");
                Assert.Equal(new[] { "Roach" }, Texts<FishInfoSlot>("textName"));
            }
        }

        [Fact]
        public void ChoosingATalentPathSelectsItAndOpensIt()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                // A guest's profile is one click to the left of the Talents page, and the guest
                // starts with 3 talent points.
                OpenMyProfile(game, "btnLeft", 1);
                Assert.Equal(new[] { "Talents", "Angler's path", "Choose", "3" }, new[] { "textPages", "textLabel", "textChoose", "textTalentPoints" }.Select(n => Text(n)));
                // The reset slot only appears once a path has been chosen.
                Assert.False(Shown("talentResetSlot"));
                // Choosing a path asks for confirmation in a YesNoWindow first.
                game.Do("click btnChooseInner");
                Assert.NotNull(game.Top<YesNoWindow>());
                game.Do("click btnYes");
                game.Run(0.5f);
                // After the confirmation the button reads "Go", and a second click on it opens the
                // path's talents.
                Assert.Equal("Go", Text("textChoose"));
                Assert.True(Shown("talentResetSlot"));
                game.Do("click btnChooseInner");
                Assert.Equal(new[] { "Patience", "Strong line" }, Texts<TalentSlot>("textTalentName").OrderBy(n => n));
            }
        }

        private static void OpenPatience(TestGame game)
        {
            OpenMyProfile(game, "btnLeft", 1);
            game.Do("click btnChooseInner", "click btnYes");
            game.Run(0.5f);
            game.Do("click btnChooseInner");
            // The slot index is found by name so that it does not depend on slot order. The +1 is
            // there because the click counts from 1; for example, Patience in second place gives
            // "TalentSlot(Clone) 2".
            game.Do("click TalentSlot(Clone) " + (Array.IndexOf(Texts<TalentSlot>("textTalentName"), "Patience") + 1));
        }

        [Fact]
        public void BuyingATalentLevelLightsAStarAndTakesItsPoints()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenPatience(game);
                Assert.Equal("Patience", Text("textTitle"));
                // Before buying, the talent shows "Locked", and its next level "Patience I" is the
                // second textTalentLevel.
                Assert.Equal(new[] { "Locked", "Patience I" }, new[] { Text("textLocked"), Text("textTalentLevel", 2) });
                game.Do("click btnBuy");
                game.Run(0.5f);
                // One point is spent, so 3 points become 2 and the next level shown is "Patience
                // II".
                Assert.Equal("2", Text("textTalentPoints"));
                Assert.Equal(new[] { "Patience II", "Bought" }, new[] { Text("textTalentLevel"), Text("textBought") });
                TalentSlot patience = _.WindowsManager.GetWindow<TalentPath>().GetComponentsInChildren<TalentSlot>().First(s => s.GetText("textTalentName").text == "Patience");
                // One level is bought, so the first star is full and the second is not.
                Assert.Equal(new[] { true, false }, new[] { 1, 2 }.Select(i => patience.GetElementByName<Image>("panelTalentStarFull" + i).enabled));
                Assert.Equal(2, _.Model.Profile.talentPoints);
            }
        }

        [Fact]
        public void ResettingTalentsTakesTheGoldAndMakesThePathsAvailable()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenPatience(game);
                game.Do("click btnBuy");
                game.Run(0.5f);
                // Two closes return to the talents page, where the gold shows 15.
                game.Do("click btnClose", "click btnClose");
                Assert.Equal("15", Text("banknotes"));
                // "Button" is the reset control, and it asks for confirmation.
                game.Do("click Button");
                Assert.NotNull(game.Top<YesNoWindow>());
                game.Do("click btnYes");
                game.Run(0.5f);
                // After the reset the path can be chosen again and the spent point is back, giving
                // 3.
                Assert.Equal(new[] { "Choose", "3" }, new[] { Text("textChoose"), Text("textTalentPoints") });
                Assert.False(Shown("talentResetSlot"));
                // Gold goes from the 15 shown above to 5.
                Assert.Equal(5, _.Model.Profile.gold);
            }
        }

        [Fact]
        public void TalentResetNeedsTheResetsGold()
        {
            // Gold is set to 14 in player.json before the game starts.
            using (TestGame game = new TestGame(TestGame.EditData("player.json", p => p["gold"] = 14)))
            {
                game.LogInAsGuest();
                OpenMyProfile(game, "btnLeft", 1);
                game.Do("click btnChooseInner", "click btnYes");
                game.Run(0.5f);
                // Host.Screen.Execute runs the command with game.Run and returns a result text. On
                // a disabled button it reports that instead of clicking.
                Assert.Equal("Button is disabled", Host.Screen.Execute("click Button", game.Run));
            }
        }

        [Fact]
        public void TalentPathStatusesFollowChoosingAndCompleting()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenPatience(game);
                // Two levels of Patience are bought, which leaves one of the three points.
                game.Do("click btnBuy");
                game.Run(0.5f);
                game.Do("click btnBuy");
                game.Run(0.5f);
                game.Do("click btnClose");
                // The other path is disabled while this one is selected; no talent of it can be had.
                game.Do("click btnClose", "click rightButton");
                Assert.Equal("Trader's path", Text("textLabel"));
                // While the angler's path is selected the trader's path shows its disabled panel
                // and no choose button.
                Assert.True(Shown("panelPathDisabled"));
                Assert.False(Shown("textChoose"));
                game.Do("click leftButton", "click btnChooseInner");
                // Strong line takes the last point, which brings the count to 0.
                game.Do("click TalentSlot(Clone) " + (Array.IndexOf(Texts<TalentSlot>("textTalentName"), "Strong line") + 1));
                game.Do("click btnBuy");
                game.Run(0.5f);
                Assert.Equal("0", Text("textTalentPoints"));
                game.Do("click btnClose", "click btnClose");
                // With every point spent the angler's path reads "Completed" and shows its
                // completed panel.
                Assert.Equal(new[] { "Angler's path", "Completed" }, new[] { Text("textLabel"), Text("textChoose") });
                Assert.True(Shown("panelPathCompleted"));
                game.Do("click rightButton");
                // Once the first path is completed, the other path offers "Choose" again.
                Assert.Equal("Choose", Text("textChoose"));
            }
        }

        private static void OpenMyTrophies(TestGame game)
        {
            // Two clicks to the left from the profile page open Trophies.
            OpenMyProfile(game, "btnLeft", 2);
            Assert.Equal("Trophies", Text("textPages"));
        }

        [Fact]
        public void BuyingTrophySlotsAppendsEmptySlotsAndWithTooLittleGoldOffersGold()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                OpenMyTrophies(game);
                // Three slots, one of them filled.
                Assert.Equal(new[] { "Perch", "", "" }, Texts<TrophySlot>("textFishName"));
                game.Do("click btnAddSlots");
                // The buy costs 10 gold, raises the limit from 3 to 5 and gives 50 xp.
                Assert.Equal("Raise the limit to 5 trophies for 10 gold and get 50 xp?", Text("textMessage"));
                game.Do("click btnOk");
                game.Run(0.5f);
                // Two empty slots are appended, and gold drops to 10.
                Assert.Equal(5, Texts<TrophySlot>("textFishName").Length);
                Assert.Equal(10, _.Model.Profile.gold);
                game.Do("click btnAddSlots", "click btnOk");
                // A second buy with 10 gold left opens BuyMoreCurrencyWindow instead. Gold and the
                // five slots stay as they were.
                Assert.NotNull(game.Top<BuyMoreCurrencyWindow>());
                game.Run(0.5f);
                Assert.Equal(10, _.Model.Profile.gold);
                game.Do("back");
                Assert.Equal(5, Texts<TrophySlot>("textFishName").Length);
            }
        }

        [Fact]
        public void ACatchIsSavedAsATrophyInTheChosenSlot()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAsGuest();
                // Starts fishing, holds the pull-out button and waits for the catch outcome.
                game.Do("click btnStartFishing");
                game.RunUntil(() => Shown("buttonPullout"));
                game.Do("hold buttonPullout");
                game.RunUntil(() => game.Top<OutcomeWindow>() != null);
                // The weight shown for the catch is kept so that it can be compared with the
                // trophy slot.
                string weight = Text("textFishWeight");
                game.Do("click btnMakeTrophy");
                game.RunUntil(() => game.Top<TrophiesAlone>() != null);
                // The first slot is already filled, so it offers "Replace" and the two empty slots
                // offer "Put it here".
                Assert.Equal(new[] { "Replace", "Put it here", "Put it here" }, Texts<TrophySlot>("textConfirm"));
                // btnSetFish 2 puts the catch into the second slot.
                game.Do("click btnSetFish 2");
                game.Run(0.5f);
                Assert.Equal(new[] { "Perch", "Perch", "" }, Texts<TrophySlot>("textFishName"));
                Assert.Equal(weight, Text("textFishWeight", 2));
                // After the catch is placed no slot offers a place, and after closing the outcome
                // window no trophy button remains for the same catch.
                Assert.False(Shown("btnSetFish"));
                game.Do("click btnClose");
                Assert.False(Shown("btnMakeTrophy"));
                game.Do("click btnClose");
                OpenMyTrophies(game);
                // The trophy page opened later still shows the caught weight in the second slot.
                Assert.Equal(weight, Text("textFishWeight", 2));
            }
        }

        private static void OpenRanking(TestGame game, int row)
        {
            // Clicks the ranking list entry at that row, then runs one second so the ranking can
            // fill.
            game.Do("click btnRankings", "click TextSlot " + row);
            game.Run(1f);
        }

        private static string[] Rows(string name)
        {
            // Rows are sorted by their place parsed as a number, so places 2 and 10 keep their
            // numeric order. int.Parse throws if a place text is not a number.
            return Host.Screen.Top.GetComponentInChildren<SlotsWheel>().GetComponentsInChildren<RankingBestFishSlot>().OrderBy(s => int.Parse(s.GetText("textPlace").text))
                .Select(s => s.GetText(name).text).ToArray();
        }

        [Fact]
        public void LevelRankingShowsTheBucketsPlayersTodayOrYesterdayAndItsPrizes()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAs("angler");
                OpenRanking(game, 2);
                // The level ranking opens on today's bucket, and its toggle text offers
                // "Yesterday".
                Assert.Equal(new[] { "Beginners", "Perch", "Yesterday" }, new[] { "textPages", "textName", "todaysRankingText" }.Select(n => Text(n)));
                Assert.Equal(new[] { "Angler", "Newbie" }, Rows("textPlayerName"));
                Assert.Equal(new[] { "1.25 kg", "0.18 kg" }, Rows("playerTextWeight"));
                // Switching to yesterday changes the fish to Roach and swaps the order of the two
                // players.
                game.Do("click btnYesterday");
                game.Run(0.5f);
                Assert.Equal(new[] { "Roach", "Today" }, new[] { Text("textName"), Text("todaysRankingText") });
                Assert.Equal(new[] { "Newbie", "Angler" }, Rows("textPlayerName"));
                // The prize list holds places 1 to 3.
                game.Do("click SmallButton");
                Assert.Equal(new[] { "1", "2", "3" }, game.Top<Prizes>().GetComponentsInChildren<PrizesItem>().Select(p => p.GetText("textPlace").text).OrderBy(t => t));
            }
        }

        [Fact]
        public void AlbumBiggestFishAndFriendsRankings()
        {
            using (TestGame game = new TestGame())
            {
                game.LogInAs("angler");
                OpenRanking(game, 1);
                Assert.Equal("Beginners", Text("textPages"));
                // The own row above the list.
                Assert.Equal(new[] { "1", "Angler" }, new[] { "textPlace", "textPlayerName" }
                    .Select(n => game.Top<AlbumRanking>().GetElementByName("playerContainer").GetText(n).text));
                Assert.Equal(new[] { "Angler", "Newbie" }, Rows("textPlayerName"));
                game.Do("click btnClose", "click TextSlot 4");
                game.RunUntil(() => game.Top<BiggestFishRanking>() != null);
                game.Run(0.5f);
                // The biggest-fish ranking lists five players by place, with weights from 4.1 kg
                // down to 0.18 kg.
                Assert.Equal(new[] { "Pike Master", "Carp Queen", "River Jack", "Angler", "Newbie" }, Rows("textPlayerName"));
                Assert.Equal(new[] { "4.1 kg", "1.9 kg", "1.3 kg", "1.25 kg", "0.18 kg" }, Rows("playerTextWeight"));
                game.Do("click btnClose", "click TextSlot 3");
                game.Run(0.5f);
                // The friends ranking lists only the two friends, with points in the weight
                // column.
                Assert.Equal(new[] { "Pike Master", "Newbie" }, Rows("textPlayerName"));
                Assert.Equal(new[] { "300 pts", "40 pts" }, Rows("playerTextWeight"));
            }
        }

        [Fact]
        public void BucketArrowsGoToTheNeighbourBucketsAndWrapAround()
        {
            // The guest is set to level 3 in player.json.
            using (TestGame game = new TestGame(TestGame.EditData("player.json", p => p["level"] = 3)))
            {
                game.LogInAsGuest();
                OpenRanking(game, 2);
                Assert.Equal("Beginners", Text("textPages"));
                // Starting from Beginners, three left clicks go through Masters and Anglers and
                // wrap back to Beginners.
                foreach (string bucket in new[] { "Masters", "Anglers", "Beginners" })
                {
                    game.Do("click btnArrowLeft");
                    game.Run(0.5f);
                    Assert.Equal(bucket, Text("textPages"));
                }
                // The "wait 0.5" commands run game time between the clicks. Two right clicks from
                // Beginners pass Anglers and reach Masters.
                game.Do("click btnArrowRight", "wait 0.5", "click btnArrowRight", "wait 0.5");
                Assert.Equal("Masters", Text("textPages"));
                game.Run(0.5f);
                // Masters holds a single player.
                Assert.Equal(new[] { "Pike Master" }, Rows("textPlayerName"));
                game.Do("click btnArrowRight", "wait 0.5");
                // A right click from Masters wraps to Beginners.
                Assert.Equal("Beginners", Text("textPages"));
            }
        }
    }
}
