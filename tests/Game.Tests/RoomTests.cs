/*
 * Plays the Card Night blackjack event and the duels against a server whose clock runs on the
 * game's simulated time. Each test builds a game through Game, which sets the player's level,
 * applies optional edits to the rooms' and player's data, and fixes every fish of the first
 * fishery at 600 g so that catch scores are exact multiples (0.600, 1.200 kg). The helpers then
 * chain: OpenCardNight reaches the event from the events hub, Sit takes a seat and waits for the
 * room, Duel does the same for a duel, and CatchAFish adds one 600 g fish to whatever runs.
 * ClickIn turns a button inside a part of the screen into the numbered click command that TestGame
 * understands.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RoomTests
    {
        private static ProfileDTO Profile
        {
            // Read from the model on every access, so assertions always see the latest chips,
            // silver and duel state after server replies.
            get { return _.Model.Profile; }
        }

        private static MainScreenWindow Main
        {
            // Found through the window manager rather than as the top window, so the main screen
            // is still reached while a message or waiting window lies above it.
            get { return Window<MainScreenWindow>(); }
        }

        /// <summary>The open window of that kind, also while another one (waiting for the server) is above it.</summary>
        private static T Window<T>() where T : WindowComponent
        {
            // Unlike game.Top, this returns the window of that type even when it is not the
            // topmost one.
            return _.WindowsManager.GetWindow<T>();
        }

        /// <summary>
        /// A game of the player at that level, with the rooms' data (rooms.json) first changed; the
        /// server's clock runs in the game's simulated time.
        /// </summary>
        private static TestGame Game(int level = 1, Action<JsonObject> rooms = null, Action<JsonObject> player = null)
        {
            // The edits are applied to the data folder before the game and its server start.
            TestGame game = new TestGame(data =>
            {
                // The level is set first, so an edit passed in player runs after it and may change
                // any field of player.json, including the level.
                TestGame.EditData("player.json", p => { p["level"] = level; if (player != null) player(p); })(data);
                if (rooms != null) TestGame.EditData("rooms.json", rooms)(data);
                // Every fish of the first fishery weighs 600 g.
                TestGame.EditData("fishing.json", fishing => { foreach (string id in new[] { "101", "102", "103" }) { fishing["fish"][id]["minWeight"] = 600; fishing["fish"][id]["maxWeight"] = 600; } })(data);
            });
            // Without this, the rooms' and duels' timers would not move while game.Run advances
            // simulated time.
            game.RunServerOnGameTime();
            // The player logs in by account name; the rooms and results show this player as
            // "Angler".
            game.LogInAs("angler");
            return game;
        }

        /// <summary>Clicks, as a player would, the button of that name inside a part of the top window.</summary>
        private static void ClickIn(TestGame game, Component part, string button)
        {
            // Takes the first button with that name inside the part; First throws if the part has
            // none.
            Button target = part.GetComponentsInChildren<Button>().First(b => b.name == button);
            // The click command addresses the nth button of that name in the top window, counted
            // from 1: if the target is the second of two "btnPlay" buttons, the command is "click
            // btnPlay 2". A part outside the top window gives an IndexOf of -1, so the number
            // becomes 0.
            game.Do("click " + button + " " + (Host.Screen.Top.GetComponentsInChildren<Button>().Where(b => b.name == button).ToList().IndexOf(target) + 1));
        }

        internal static string[] Texts(Component part, string name)
        {
            // Collects the shown strings of all Text children of that name, in hierarchy order, so
            // assertions on the result also check order.
            return part.GetComponentsInChildren<Text>().Where(t => t.name == name).Select(t => t.text).ToArray();
        }

        /// <summary>Opens the blackjack event Card Night from its card in the events hub.</summary>
        private static EventBlackjackMainConnector OpenCardNight(TestGame game)
        {
            game.Do("click btnEvent");
            // The hub is loaded from the server, so its cards only exist once the HubSplash is on
            // top.
            game.RunUntil(() => game.Top<HubSplash>() != null);
            // Single requires exactly one card headed "CARD NIGHT"; its take-part button opens the
            // event.
            ClickIn(game, game.Top<HubSplash>().GetComponentsInChildren<EventHubElement>().Single(c => c.TextHeader.text == "CARD NIGHT"), "btnTakePart");
            game.RunUntil(() => game.Top<EventBlackjackMainConnector>() != null);
            return game.Top<EventBlackjackMainConnector>();
        }

        private static BlackjackRoomSlot Room(string title)
        {
            // Single makes a missing or duplicated room title fail at once instead of clicking the
            // wrong table.
            return Host.Screen.Top.GetComponentsInChildren<BlackjackRoomSlot>().Single(r => r.title.text == title);
        }

        /// <summary>Takes a seat at the Beginners' table and waits until its room runs on the main screen.</summary>
        private static void Sit(TestGame game)
        {
            OpenCardNight(game);
            ClickIn(game, Room("Beginners' table"), "btnPlay");
            // The seat is only taken once the main screen is back on top and switched into
            // blackjack mode.
            game.RunUntil(() => game.Top<MainScreenWindow>() != null && MainScreenMode.current == MainScreenMode.blackJackMode);
        }

        /// <summary>Casts, waits for the bite, pulls the fish in and closes the outcome.</summary>
        private static void CatchAFish(TestGame game)
        {
            game.Do("click btnStartFishing");
            game.RunUntil(() => Host.Screen.Find<Transform>("buttonPullout") != null);
            // The pull-out button is held, not clicked, until the catch's outcome window opens.
            game.Do("hold buttonPullout");
            game.RunUntil(() => game.Top<OutcomeWindow>() != null);
            game.Do("release buttonPullout", "click btnClose");
            // One more simulated second lets the closing window finish before the next step.
            game.Run(1);
        }

        [Fact]
        public void TheBlackjackEventOpensOnceWithItsRooms()
        {
            using (TestGame game = Game())
            {
                EventBlackjackMainConnector blackjack = OpenCardNight(game);
                game.Run(1);
                // The second assertion is made after a further second, so a late duplicate event
                // window would also be caught.
                Assert.Single(_.WindowsManager.GetWindows<EventBlackjackMainConnector>());
                // Sorted, because the order in which the room slots are laid out is not asserted
                // here.
                Assert.Equal(new[] { "Beginners' table", "High table" }, Texts(blackjack, "title").OrderBy(t => t));
                Assert.Equal("2", Room("Beginners' table").neededPlayers.text);
            }
        }

        [Fact]
        public void ARoomsInfoShowsItsNameAndDescription()
        {
            using (TestGame game = Game())
            {
                OpenCardNight(game);
                // The info button is chosen within this room's slot, so the info opened is for
                // this table.
                ClickIn(game, Room("Beginners' table"), "btnRoomInfo");
                RoomInfo info = game.Top<RoomInfo>();
                Assert.Equal("Beginners' table", info.Title.text);
                Assert.Equal("Two to four players.\nClosest to 21 wins.", info.Content.text);
            }
        }

        [Fact]
        public void PlayingARoomChecksTheLevelThenWaitsForPlayersUntilItStarts()
        {
            using (TestGame game = Game())
            {
                OpenCardNight(game);
                ClickIn(game, Room("High table"), "btnPlay");
                // At level 1 the High table is refused on level before any fee is taken.
                Assert.Equal("Your level is too low", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                // Back closes the message and leaves the event's room list on top.
                game.Do("back");

                ClickIn(game, Room("Beginners' table"), "btnPlay");
                // EnemySearch is looked up through the window manager because a waiting window may
                // lie above it.
                game.RunUntil(() => Window<EnemySearch>() != null);
                Assert.Equal("Waiting for players", Window<EnemySearch>().GetText("textTitle").text);
                // Either of the two tips may be shown.
                Assert.Contains(Window<EnemySearch>().GetText("textTip").text, new[] { "The heaviest catch under the limit wins the table.", "One fish too many puts you over the limit." });
                // The first check seats the player for the fee; he waits for the second player.
                game.RunUntil(() => Profile.chip == 20);
                // Two seconds after the fee the player is still waiting, since the room needs two
                // players.
                game.Run(2);
                Assert.NotNull(Window<EnemySearch>());

                // The second player joins within ten seconds and the room opens on the main
                // screen.
                game.RunUntil(() => game.Top<MainScreenWindow>() != null, 10);
                Assert.Same(MainScreenMode.blackJackMode, MainScreenMode.current);
                // The stage the room system kept is this table's, template bj1.
                Assert.Equal("bj1", _.GetSystem<RoomSystem>().LastStage.blackjack.template.id);
            }
        }

        [Fact]
        public void ARunningRoomShowsScoreLimitTimeAndRivalsAndCanBeGivenUp()
        {
            using (TestGame game = Game())
            {
                Sit(game);
                // A second and a half in, the room clock is below five minutes, so it shows 04:5x.
                game.Run(1.5f);
                // No catch yet, so the score is zero against a 2 kg limit.
                Assert.Equal("Score: 0.000 kg", Main.GetText("bjGridTL").text);
                Assert.Equal("Limit: 2.000 kg", Main.GetText("bjGridBL").text);
                Assert.Matches("^04:5[0-9]$", Main.GetText("bjGridBR").text);
                // The rivals' slider is filled from the server, so this waits until it holds two
                // avatars.
                game.RunUntil(() => Main.GetComponentInChildren<SlideCompetitors>().GetComponentsInChildren<AvatarNew>().Length == 2);
                // The first avatar in the swipe panel is the rival of level 12.
                Assert.Equal("12", Main.GetComponentInChildren<SlideCompetitors>().gameObject.GetElementByName("swipePanel").GetComponentInChildren<AvatarNew>().GetText("textLevel").text);

                game.Do("click btnInfo");
                Assert.Equal("Beginners' table", game.Top<RoomInfo>().Title.text);
                // Back closes the room info before the surrender button is clicked.
                game.Do("back", "click btnSurrender");
                Assert.Equal("Do you really want to give up?", game.Top<YesNoWindow>().GetText("textMessage").text);
                game.Do("click btnYes");
                game.RunUntil(() => MainScreenMode.current == MainScreenMode.defaultMode);
                // Giving up clears the kept stage and hides the surrender button.
                Assert.Null(_.GetSystem<RoomSystem>().LastStage);
                Assert.False(Main.GetElementByName("btnSurrender").activeSelf);
            }
        }

        [Fact]
        public void ACatchInARoomAddsToTheScoreAndOverTheLimitThePlayerIsOut()
        {
            // With the limit lowered to 1000 g, one 600 g fish stays under it and a second, at
            // 1200 g, goes over.
            using (TestGame game = Game(rooms: rooms => rooms["blackjack"]["limit"] = 1000))
            {
                Sit(game);
                CatchAFish(game);
                // The stage that comes with the catch is merged into the running room.
                game.RunUntil(() => Main.GetText("bjGridTL").text == "Score: 0.600 kg");
                Assert.Same(MainScreenMode.blackJackMode, MainScreenMode.current);

                // The second catch takes the score to 1.200 kg, above the 1.000 kg limit.
                CatchAFish(game);
                game.RunUntil(() => game.Top<BlackjackElminated>() != null);
                BlackjackElminated eliminated = game.Top<BlackjackElminated>();
                Assert.Equal("Card Night", eliminated.GetText("textEventName").text);
                Assert.Equal("1.200 kg", eliminated.GetText("textScore").text);
                Assert.Equal("1.000 kg", eliminated.GetText("textLimit").text);
                Assert.Equal("Angler", eliminated.GetText("playerNameText").text);
                // Elimination also leaves blackjack mode.
                Assert.Same(MainScreenMode.defaultMode, MainScreenMode.current);
            }
        }

        [Fact]
        public void AFinishedRoomShowsTheResultsOnceAndPlayingAgainReopensTheEvent()
        {
            // A 20 second room ends well inside the 25 second wait for its timer.
            using (TestGame game = Game(rooms: rooms => rooms["blackjack"]["duration"] = 20))
            {
                Sit(game);
                // Below 0 s the room is checked once: it ends, and a second check would have queued
                // the player again for another fee.
                game.RunUntil(() => Main.GetText("bjGridBR").text == "--:--:--", 25);
                // Once the timer reads dashes, the main screen returns to its default mode within
                // five seconds.
                game.RunUntil(() => MainScreenMode.current == MainScreenMode.defaultMode, 5);
                game.RunUntil(() => game.Top<BlackjackResult>() != null);
                // Still 20 chips after the end: only the seat's fee was taken, no second one.
                Assert.Equal(20, Profile.chip);
                BlackjackResult result = game.Top<BlackjackResult>();
                Assert.Equal("Your place: 2", result.ribbonTextLoser.text);
                // The player came second, so the loser's ribbon is shown and the winner's ribbon's
                // parent is hidden.
                Assert.False(result.ribbonTextWinner.transform.parent.gameObject.activeSelf);
                // The ranking lists the winner first.
                Assert.Equal(new[] { "Pike Master", "Angler" }, Texts(result, "playerNameText"));

                // The first ranking slot is the winner's; its small button opens that player's own
                // result.
                ClickIn(game, result.GetComponentsInChildren<RankingSlot>().First(), "SmallButton");
                BlackjackPersonalResult pike = game.Top<BlackjackPersonalResult>();
                Assert.Equal("0.800 kg", pike.GetText("textScore").text);
                // The winner's two fish, 0.500 and 0.300 kg, add up to the 0.800 kg score.
                Assert.Equal(new[] { "0.500 kg", "0.300 kg" }, Texts(pike, "textWeight"));
                // Back closes the personal result; Play again then opens the event window once
                // more.
                game.Do("back", "click btnPlayAgain");
                game.RunUntil(() => game.Top<EventBlackjackMainConnector>() != null);
                Assert.Equal("Card Night", game.Top<EventBlackjackMainConnector>().GetText("textTitle").text);
            }
        }

        [Fact]
        public void TheQueuesTakeTheFeeOnlyWhenAffordableAndLeavingStopsThem()
        {
            // At level 10 the High table passes the level check and is refused on money instead.
            using (TestGame game = Game(10))
            {
                OpenCardNight(game);
                ClickIn(game, Room("High table"), "btnPlay");
                Assert.Equal("Not enough money", game.Top<MessageSmallWindow>().GetText("textMessage").text);
                game.Do("back");

                // Left before the second player comes: the fee comes back and no more checks go.
                ClickIn(game, Room("Beginners' table"), "btnPlay");
                // The fee of 10 takes the chips from 30 to 20.
                game.RunUntil(() => Profile.chip == 20);
                game.Do("back");
                // Leaving returns the fee, back to 30.
                game.RunUntil(() => Profile.chip == 30);
                game.Run(12);
                Assert.Null(_.WindowsManager.GetWindow<EnemySearch>());
                // Twelve simulated seconds later no waiting window has come back and no further
                // fee was taken.
                Assert.Equal(30, Profile.chip);
                Assert.Same(MainScreenMode.defaultMode, MainScreenMode.current);

                // Left while searching for an opponent: back to the duel lobby, and no duel starts.
                game.Do("back", "back", "click btnDuels");
                game.RunUntil(() => game.Top<DuelWindow>() != null);
                game.Do("click mainButton");
                game.RunUntil(() => game.Top<EnemySearch>() != null);
                // Back during the search returns to the duel lobby.
                game.Do("back");
                game.RunUntil(() => game.Top<DuelWindow>() != null);
                game.Run(12);
                // Twelve seconds later the main screen is still in its default mode: the search
                // left no duel behind.
                Assert.Same(MainScreenMode.defaultMode, MainScreenMode.current);
            }
        }

        /// <summary>Plays a duel from the lobby and waits until it runs on the main screen.</summary>
        internal static void Duel(TestGame game)
        {
            game.Do("click btnDuels");
            game.RunUntil(() => game.Top<DuelWindow>() != null);
            game.Do("click mainButton");
            // Pairing and the opponent's arrival can take a while, hence the 15 second limit.
            game.RunUntil(() => game.Top<MainScreenWindow>() != null && MainScreenMode.current == MainScreenMode.duelMode, 15);
        }

        [Fact]
        public void TheDuelIconOpensTheLobbyOnceUnlocked()
        {
            using (TestGame game = Game())
            {
                // At level 1 the duel icon is not interactable, and a click on it opens no lobby.
                Assert.False(Host.Screen.Find<Button>("btnDuels").interactable);
                game.Do("click btnDuels");
                game.Run(1);
                Assert.Null(_.WindowsManager.GetWindow<DuelWindow>());
            }
            using (TestGame game = Game(10))
            {
                // A new player's duel points start at 0 of the 10 that fill the reward bar.
                Assert.Equal("0 / 10", Main.GetText("textDuelsLight").text);
                game.Do("click btnDuels");
                game.RunUntil(() => game.Top<DuelWindow>() != null);
                DuelWindow lobby = game.Top<DuelWindow>();
                // The lobby's three stat rows read 5, 5 and 0.
                Assert.Equal(new[] { "5", "5", "0" }, lobby.GetComponentsInChildren<SomeStatRow>().Select(r => r.Value));
                Assert.True(lobby.GetElementByName("enemySlot_0").activeSelf);
                Assert.False(lobby.GetElementByName("enemySlot_1").activeSelf);
                // One opponent slot is shown, the second is hidden, and the notice for no
                // opponents is off.
                Assert.False(lobby.GetElementByName("noOpponentsInfo").activeSelf);
                // The opponent's avatar is filled later, so this waits until its level reads 5.
                game.RunUntil(() => lobby.GetElementByName("enemySlot_0").GetComponentInChildren<AvatarWindow>().GetText("textLevel").text == "5");
                Assert.Equal("Play", lobby.GetText("buttonText").text);
                game.Do("click infoButton");
                // The info button opens a message that explains the duel rules.
                Assert.StartsWith("Two anglers fish", game.Top<MessageWindow>().GetText("textMessage").text);
            }
        }

        [Fact]
        public void TheDuelQueueSearchesThenWaitsWithNoWayBackUntilTheDuelStarts()
        {
            using (TestGame game = Game(10))
            {
                game.Do("click btnDuels");
                game.RunUntil(() => game.Top<DuelWindow>() != null);
                game.Do("click mainButton");
                game.RunUntil(() => Window<EnemySearch>() != null);
                // Starting the search closes the lobby.
                Assert.Null(_.WindowsManager.GetWindow<DuelWindow>());
                Assert.Equal("Looking for an opponent", Window<EnemySearch>().GetText("textTitle").text);
                // While still searching, the player can forfeit.
                Assert.True(Window<EnemySearch>().forfeitButton.gameObject.activeSelf);
                // Paired: waiting for the opponent, the forfeit button hides.
                game.RunUntil(() => !Window<EnemySearch>().forfeitButton.gameObject.activeSelf, 7);
                // Within seven more seconds the duel starts on the main screen.
                game.RunUntil(() => game.Top<MainScreenWindow>() != null && MainScreenMode.current == MainScreenMode.duelMode, 7);
                // The stage kept by the room system names the opponent's avatar portal.
                Assert.Equal("alone_3", _.GetSystem<RoomSystem>().LastStage.duel.participants.opponent.avatar.portalId);
            }
        }

        [Fact]
        public void ARunningDuelShowsBothPlayersAndRecommendationsAndCanBeGivenUp()
        {
            using (TestGame game = Game(10))
            {
                Duel(game);
                // Both names are filled from the duel's stage, so this waits for them.
                game.RunUntil(() => Main.GetText("textOtherName").text == "Pike Master" && Main.GetText("textMyName").text == "Angler");
                Assert.Equal("0.000 kg", Main.GetText("textMyWeight").text);
                // The opponent starts with 1.300 kg already caught while the player has none.
                Assert.Equal("1.300 kg", Main.GetText("textOtherWeight").text);
                game.Run(1);
                // After a further second the duel clock shows just under five minutes.
                Assert.Matches("^04:5[0-9]$", Main.GetText("textDuelTimer").text);
                // The opponent's first fish carries the mark of the best catch.
                Assert.True(Main.GetElementByName("otherFish1").GetComponent<SimpleUIElements.DuelTopPanelFishDisplay>().isBestObj.activeSelf);

                game.Do("click btnRecommended");
                Assert.Equal("Recommended", game.Top<Shop>().GetText("textCategoryName").text);
                // The recommended button opens the shop on its Recommended category with two
                // items.
                Assert.Equal(2, game.Top<Shop>().GetComponentsInChildren<ShopSlot>().Length);
                // Back closes the shop; the surrender is then confirmed, and the result reports a
                // loss.
                game.Do("back", "click btnSurrender", "click btnYes");
                game.RunUntil(() => game.Top<DuelResult>() != null, 30);
                Assert.Equal("YOU LOST", game.Top<DuelResult>().GetText("textRibbon").text);
                Assert.Same(MainScreenMode.defaultMode, MainScreenMode.current);
            }
        }

        [Fact]
        public void AGuestDuelsAPlayerOfHisOwnBackendAndGetsTheResult()
        {
            using (TestGame game = new TestGame(TestGame.EditData("player.json", p => p["level"] = 10)))
            {
                game.RunServerOnGameTime();
                game.LogInAsGuest();
                Duel(game);
                // A guest duels against Anna, a player of the guest's own backend.
                game.RunUntil(() => Main.GetText("textOtherName").text == "Anna");
                game.Do("click btnSurrender", "click btnYes");
                game.RunUntil(() => game.Top<DuelResult>() != null, 30);
                Assert.Equal("Anna", game.Top<DuelResult>().GetText("otherName").text);
            }
        }

        [Fact]
        public void ADuelEndsWithOneCheckWhenItsTimeIsUpAndItsCatchesCount()
        {
            // The duel lasts only 30 seconds, so its end comes within the waits below.
            using (TestGame game = Game(10, rooms => rooms["duels"]["duration"] = 30))
            {
                Duel(game);
                CatchAFish(game);
                // One 600 g fish shows as the player's weight.
                game.RunUntil(() => Main.GetText("textMyWeight").text == "0.600 kg");
                game.RunUntil(() => Main.GetText("textDuelTimer").text == "--:--", 35);
                // Once the clock reads dashes, the surrender button is hidden.
                Assert.False(Main.GetElementByName("btnSurrender").activeSelf);
                game.RunUntil(() => game.Top<DuelResult>() != null, 30);
                DuelResult result = game.Top<DuelResult>();
                Assert.Equal("0.600 kg", result.GetText("meSum").text);
                // The result keeps the catch of 0.600 kg and shows an Elo change of -15.
                Assert.Equal("-15", result.GetText("eloDiff").text);
            }
        }

        [Fact]
        public void TheDuelResultShowsTheCatchesAndPlaysAgainOrClaimsAReadyReward()
        {
            // The opponent's two scores of 0.1 kg add up to 0.2 kg, and the player starts one
            // point short of the full bar of ten.
            using (TestGame game = Game(10, rooms => rooms["duels"]["opponents"][0]["scores"] = new JsonArray(0.1, 0.1), player => player["duels"]["points"]["current"] = 9))
            {
                Duel(game);
                game.Do("click btnSurrender", "click btnYes");
                game.RunUntil(() => game.Top<DuelResult>() != null, 30);
                DuelResult result = game.Top<DuelResult>();
                Assert.Equal("0.200 kg", result.GetText("otherSum").text);
                // The duel's point takes the bar from 9 to 10.
                Assert.Equal("10 / 10", result.GetText("pointsCount").text);
                // The reward is not yet marked ready on this result, so its button still offers
                // another game.
                Assert.Equal("Play again", result.GetText("buttonText").text);
                // The result's message brings the player with the full bar.
                Assert.True(Profile.duels.rewardReady);
                game.Do("click fish1Btn");
                // The first fish button opens that fish's info: a Perch.
                Assert.Equal("Perch", game.Top<FishInfoWindow>().GetText("textName").text);
                game.Do("back", "click btnPlayAgain");
                game.RunUntil(() => Window<EnemySearch>() != null);
                // Play again queues a new duel straight from the result.
                game.RunUntil(() => game.Top<MainScreenWindow>() != null && MainScreenMode.current == MainScreenMode.duelMode, 15);

                // The full bar of the duel before: this duel's result claims it.
                CatchAFish(game);
                game.Do("click btnSurrender", "click btnYes");
                game.RunUntil(() => game.Top<DuelResult>() != null, 30);
                // With the reward ready, the result's button turns into a claim.
                Assert.Equal("Reward ready!", game.Top<DuelResult>().GetText("buttonText").text);
                // Clicking it claims the reward instead of queuing for another duel.
                game.Do("click btnPlayAgain");
                // The Bronze league's reward, after the fish's silver.
                game.RunUntil(() => Profile.silver == 710);
                Assert.False(Profile.duels.rewardReady);
                // Claiming clears the ready flag and starts no search.
                Assert.Null(Window<EnemySearch>());
            }
            // A second game starts with the bar already full and the reward marked ready.
            using (TestGame game = Game(10, player: player => { player["duels"]["points"]["current"] = 10; player["duels"]["rewardReady"] = true; }))
            {
                // The main screen's duel icon then offers to claim.
                Assert.Equal("Claim", Main.GetText("textDuelsDark").text);
                game.Do("click btnDuels");
                game.RunUntil(() => game.Top<DuelWindow>() != null);
                Assert.Equal("Reward ready!", game.Top<DuelWindow>().GetText("buttonText").text);
                game.Do("click mainButton");
                // The lobby's main button claims the reward, and afterwards its label is back to
                // Play.
                game.RunUntil(() => Profile.silver == 700);
                Assert.Equal("Play", game.Top<DuelWindow>().GetText("buttonText").text);
            }
        }

        [Fact]
        public void TheDuelRankingAndLeaguesFollowElo()
        {
            using (TestGame game = Game(10))
            {
                game.Do("click btnDuels");
                game.RunUntil(() => game.Top<DuelWindow>() != null);
                // The first small button of the lobby's top panel opens the ranking, which is
                // filled once it holds five names.
                ClickIn(game, game.Top<DuelWindow>().GetElementByName("topPanel").transform, "SmallButton");
                game.RunUntil(() => game.Top<DuelRanking>() != null && Texts(game.Top<DuelRanking>().GetElementByName("rankingContent").transform, "textPlayerName").Length == 5);
                DuelRanking ranking = game.Top<DuelRanking>();
                Assert.Equal("World", ranking.rankType.text);
                Assert.Contains("Pike Master", Texts(ranking.GetElementByName("rankingContent").transform, "textPlayerName"));
                // Two clicks to the right move from the World ranking to Friends, which lists
                // three players.
                game.Do("click rightBtn", "click rightBtn");
                game.RunUntil(() => Texts(ranking.GetElementByName("rankingContent").transform, "textPlayerName").Length == 3);
                Assert.Equal("Friends", ranking.rankType.text);
                // The player's own panel shows third place among friends.
                Assert.Equal(new[] { "3" }, Texts(ranking.GetElementByName("panelMe").transform, "textPlace"));

                game.Do("back");
                // The second small button of the top panel opens the leagues.
                ClickIn(game, game.Top<DuelWindow>().GetElementByName("topPanel").GetComponentsInChildren<SmallButton>()[1], "SmallButton");
                game.RunUntil(() => game.Top<DuelsBucketsWindow>() != null);
                DuelsBucketsWindow leagues = game.Top<DuelsBucketsWindow>();
                // The player's Elo puts him in the Bronze league.
                Assert.Equal("League: Bronze", leagues.GetText("info").text);
                Assert.Equal(new[] { "0 - 1199", "1200 - ∞" }, Texts(leagues, "bucketRange"));
                // The reward quantities are read in hierarchy order across both leagues' slots.
                Assert.Equal(new[] { "200", "300", "5" }, Texts(leagues, "textQuantity"));
            }
        }
    }
}
