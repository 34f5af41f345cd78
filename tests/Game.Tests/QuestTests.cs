using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using JS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class QuestTests
	{
		/// <summary>
		/// A player of the given level, in a club or not, on the server's quests (edited when asked);
		/// the server's clock follows the game's simulated time.
		/// </summary>
		static TestGame Player(int level = 13, bool club = true, Action<JsonObject> editQuests = null)
		{
			TestGame game = new TestGame(dir =>
			{
				Edit(Path.Combine(dir, "player.json"), player =>
				{
					player["level"] = level;
					if (club) player["clubInfo"] = new JsonObject { ["id"] = 1, ["name"] = "Anglers" };
				});
				if (editQuests != null) Edit(Path.Combine(dir, "quests.json"), editQuests);
			});
			game.RunServerOnGameTime();
			game.LogInAsGuest();
			return game;
		}

		static void Edit(string file, Action<JsonObject> edit)
		{
			JsonObject json = (JsonObject)JsonNode.Parse(File.ReadAllText(file));
			edit(json);
			File.WriteAllText(file, json.ToJsonString());
		}

		static JsonObject ServerQuest(JsonObject quests, int id)
		{
			return ((JsonArray)quests["categories"]).SelectMany(c => ((JsonArray)c["quests"]).OfType<JsonObject>()).First(q => (int)q["id"] == id);
		}

		static Quests OpenLog(TestGame game)
		{
			game.Do("click btnQuests");
			game.RunUntil(() => game.Top<Quests>() != null);
			return game.Top<Quests>();
		}

		/// <summary>The active text of that name, in the top window first.</summary>
		static string Text(string name)
		{
			Text text = Host.Screen.Find<Text>(name);
			return text == null ? null : text.text;
		}

		/// <summary>Pages through the categories with the window's arrows, then the quests with the category's.</summary>
		static void ShowQuest(TestGame game, string category, string quest)
		{
			for (int i = 0; i < 4 && Text("textCategory") != category; i++) game.Do("click btnArrowRight");
			for (int i = 0; i < 4 && Text("textQuestName") != quest; i++) game.Do("click btnArrowRight 2");
			Assert.Equal(quest, Text("textQuestName"));
		}

		static QuestDTO ModelQuest(int id)
		{
			QuestItem quest = _.Model.QuestsModel.getQuestObjectById(id);
			return quest == null ? null : quest.questData;
		}

		[Fact]
		public void TheQuestLogShowsAPagePerCategoryWithRewardsAndTasks()
		{
			using (TestGame game = Player())
			{
				OpenLog(game);
				Assert.Equal("Tutorial", Text("textCategory"));
				Assert.Equal("First catch", Text("textQuestName"));
				Assert.Equal("0/1 pcs", Text("textStatus"));
				Assert.Equal("Perch", Text("textName"));

				game.Do("click btnArrowRight");
				Assert.Equal("Quests", Text("textCategory"));
				Assert.Equal("Perch hunt", Text("textQuestName"));
				Assert.Contains("text text: 200", Host.Screen.Describe());
				game.Do("click btnArrowRight 3");
				Assert.Equal("Catch 2 kg of fish", Text("textDescription"));
				Assert.Equal("0.000/2.000 kg", Text("textStatus"));
				// A task without a unit counts pieces.
				game.Do("click btnArrowRight 2");
				Assert.Equal("River trip", Text("textQuestName"));
				Assert.Equal("0/1 pcs", Text("textStatus"));

				// Club quests reward club rank points too.
				game.Do("click btnArrowLeft", "click btnArrowLeft");
				Assert.Equal("Club quests", Text("textCategory"));
				Assert.Equal("Net haul", Text("textQuestName"));
				Assert.Contains(game.Top<Quests>().GetComponentsInChildren<RewardSlot>(),
					slot => slot.GetElementByName<Image>("panelIcon").sprite == Currency.PrestigePoints.GetSprite() && slot.GetText("text").text == "10");
			}
		}

		[Fact]
		public void StartingATimedQuestShowsItsCountdownAndATutorialQuestLeadsToTheMainScreen()
		{
			using (TestGame game = Player())
			{
				OpenLog(game);
				game.Do("click btnArrowRight");
				game.Do("click buttonStartQuest");
				game.RunUntil(() => Text("textQuestTimeValue") != null);
				Assert.Equal("00:10:00", Text("textQuestTimeValue"));
				Assert.Null(Host.Screen.Find<Button>("buttonStartQuest"));
				Assert.Same(QuestStatus.Active, ModelQuest(11)._Status);
				game.Run(10.05f);
				Assert.Contains(Text("textQuestTimeValue"), new[] { "00:09:50", "00:09:51" });

				game.Do("click btnArrowLeft", "click buttonStartQuest");
				game.RunUntil(() => game.Top<MainScreenWindow>() != null);
			}
		}

		/// <summary>
		/// Once a second, however many times the page starts the countdown; at zero the quests are
		/// asked for again, and the server has failed the quest.
		/// </summary>
		[Fact]
		public void AStartedQuestCountsDownOnceASecondAndFailsAtZero()
		{
			using (TestGame game = Player())
			{
				OpenLog(game);
				ShowQuest(game, "Quests", "River trip");
				game.Do("click buttonStartQuest");
				game.RunUntil(() => Text("textQuestTimeValue") == "00:01:00");
				QuestDescription page = Host.Screen.Find<Text>("textQuestTimeValue").GetComponentInParent<QuestDescription>();
				page.onTrueStartQuest();
				game.Run(10.05f);
				Assert.InRange(ModelQuest(12).timeRemaining, 49, 51);
				game.RunUntil(() => game.Top<QuestFailed>() != null, 55f);
				Assert.Same(QuestStatus.Failure, ModelQuest(12)._Status);
			}
		}

		[Fact]
		public void BribingAQuestTakesItsPriceAndCompletesItUnlessThePlayerCannotPay()
		{
			using (TestGame game = Player())
			{
				OpenLog(game);
				ShowQuest(game, "Club quests", "Net haul");
				game.Do("click btnSkip");
				Assert.Equal("5", Text("currencyAmount"));
				game.Do("click btnYes");
				game.RunUntil(() => game.Top<QuestCompleted>() != null);
				Assert.Equal("Fill your net 5 times", Text("textDescription"));
				Assert.Equal(15, _.Model.Profile.gold);
				Assert.Same(QuestStatus.Success, ModelQuest(31)._Status);

				// Closing the notice acknowledges the quest and pays its rewards; the open page is
				// filled again, with one item tile.
				game.Do("click btnClose");
				game.RunUntil(() => ModelQuest(31).acknowledged && game.Top<Quests>() != null);
				game.Run(0.2f);
				Assert.Equal(20, _.Model.Profile.clubBuffPoints);
				Assert.Equal(10, _.Model.Profile.club_rank);
				Assert.Equal("Worm supply", Text("textQuestName"));
				Assert.Single(game.Top<Quests>().GetComponentsInChildren<RewardInfoSlot>());

				// Fifty gems for the other one; the player has five.
				ShowQuest(game, "Club quests", "Worm supply");
				game.Do("click btnSkip", "click btnYes");
				Assert.NotNull(game.Top<MessageSmallWindow>());
				Assert.Equal("Not enough money", Text("textMessage"));
				game.Run(1f);
				Assert.Same(QuestStatus.Active, ModelQuest(32)._Status);
				Assert.Equal(5, _.Model.Profile.gems);
			}
		}

		/// <summary>The new club quest comes in the reply's quests; a quest without a price is exchanged free.</summary>
		[Fact]
		public void ExchangingAClubQuestReplacesItWithANewOne()
		{
			using (TestGame game = Player(editQuests: quests => ServerQuest(quests, 31)["skip"] = new JsonObject()))
			{
				OpenLog(game);
				foreach (int id in new[] { 31, 32 })
				{
					ShowQuest(game, "Club quests", ModelQuest(id).name);
					game.Do("click btnExchange");
					Assert.Equal(id == 31 ? "0" : "3", Text("currencyAmount"));
					game.Do("click btnYes");
					game.RunUntil(() => game.Top<Quests>() != null && ModelQuest(id) == null);
				}
				Assert.Equal(new[] { 33, 34 }, _.Model.QuestsModel.getQuestsInCategory("club").Select(q => q.questData.id));
				Assert.Equal(17, _.Model.Profile.gold);
			}
		}
	
		[Fact]
		public void AFisheryTasksButtonOpensThatFisherysInfo()
		{
			using (TestGame game = Player())
			{
				OpenLog(game);
				ShowQuest(game, "Quests", "River trip");
				game.Do("click buttonFishery");
				game.RunUntil(() => game.Top<FisheryInfoWindow>() != null);
				Assert.Equal("Swift River", Text("textFisheryName"));
			}
		}

		/// <summary>
		/// A quest past its time fails on the next request and is reported with the main screen's
		/// tooltip for five seconds; closing the notice, even with back, acknowledges it, and the
		/// page then counts down to the next quest.
		/// </summary>
		[Fact]
		public void AFailedQuestIsReportedUntilItsNoticeIsClosed()
		{
			using (TestGame game = Player(editQuests: quests => ServerQuest(quests, 12)["status"] = "active"))
			{
				MainScreenWindow main = game.Top<MainScreenWindow>();
				OpenLog(game);
				Assert.NotNull(_.WindowsManager.GetWindow<QuestFailed>());
				Assert.True(main.GetElementByName("tooltipQuests").activeSelf);
				Assert.Equal("Quest time is up!", main.GetText("textTooltip").text);
				game.Run(5.5f);
				Assert.False(main.GetElementByName("tooltipQuests").activeSelf);

				game.Do("click btnClose");
				Assert.Equal("Time is up. The quest has failed: / River trip", Text("textDescription").Replace("\n", " / "));
				game.Do("back");
				game.RunUntil(() => ModelQuest(12).acknowledged);
				OpenLog(game);
				game.Run(1f);
				Assert.Null(_.WindowsManager.GetWindow<QuestFailed>());
				ShowQuest(game, "Quests", "River trip");
				Assert.Equal("01:00:00", Text("textTimer"));
			}
		}

		static void Update(string quests)
		{
			_.Model.QuestsModel.updateQuestsModel(Serialization.Deserialize<QuestsCategoryDTO[]>(JSON.parse("[{\"category\": \"normal\", \"quests\": [" + quests + "]}]")));
		}

		static string Quest(int id, string status, bool progress = false, bool acknowledged = false)
		{
			return "{\"id\": " + id + ", \"name\": \"Q\", \"category\": \"normal\", \"status\": \"" + status + "\", \"acknowledged\": " + (acknowledged ? "true" : "false")
				+ ", \"tasks\": [{\"description\": \"Task " + id + "\", \"progress\": " + (progress ? "true" : "false") + "}]}";
		}

		/// <summary>
		/// Completed and failed quests are reported until acknowledged, progress only when nothing
		/// completed or failed; the tooltip goes after five seconds every time.
		/// </summary>
		[Fact]
		public void TheModelReportsQuestsUntilAcknowledgedAndProgressOnlyAlone()
		{
			using (TestGame game = Player())
			{
				MainScreenWindow main = game.Top<MainScreenWindow>();
				Update(Quest(11, "active", progress: true));
				Assert.Equal("Quest in progress", main.GetText("textTooltip").text);
				game.Run(5.5f);
				Assert.False(main.GetElementByName("tooltipQuests").activeSelf);

				Update(Quest(11, "active", progress: true) + "," + Quest(12, "success"));
				Assert.Equal("Quest finished!", main.GetText("textTooltip").text);
				Assert.Equal("Task 12", game.Top<QuestCompleted>().GetText("textDescription").text);
				game.Run(5.5f);
				Assert.False(main.GetElementByName("tooltipQuests").activeSelf);
				Assert.False(_.GetSystem<QuestsSystem>().tooltipActive);

				Update(Quest(13, "failure", acknowledged: true));
				Assert.Null(_.WindowsManager.GetWindow<QuestFailed>());
				Update(Quest(13, "failure"));
				Assert.NotNull(_.WindowsManager.GetWindow<QuestFailed>());
			}
		}

		/// <summary>
		/// The arrows pass over the categories that the player can't use and wrap at the ends: below
		/// level 13 all but the club's (for a club member), at 13 without a club all but the club's.
		/// </summary>
		[Fact]
		public void TheArrowsSkipCategoriesThePlayerCannotUse()
		{
			foreach (bool club in new[] { true, false })
			{
				using (TestGame game = Player(club ? 1 : 13, club))
				{
					OpenLog(game);
					string pages = "";
					for (int i = 0; i < 3; i++)
					{
						game.Do("click btnArrowRight");
						pages += Text("textCategory") + ",";
					}
					game.Do("click btnArrowLeft");
					pages += Text("textCategory");
					Assert.Equal(club ? "Club quests,Tutorial,Club quests,Tutorial" : "Quests,Talent quests,Tutorial,Talent quests", pages);
				}
			}
		}

		[Fact]
		public void AQuestWithNoTasksShowsNoTaskAndIsBribedWithItsName()
		{
			using (TestGame game = Player(editQuests: quests => ServerQuest(quests, 31)["tasks"] = new JsonArray()))
			{
				List<string> exceptions = new List<string>();
				Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception) exceptions.Add(message); };
				OpenLog(game);
				ShowQuest(game, "Club quests", "Net haul");
				Assert.Null(Text("textDescription"));
				game.Do("click btnSkip", "click btnYes");
				game.RunUntil(() => game.Top<QuestCompleted>() != null);
				Assert.Equal("Net haul", Text("textDescription"));
				Assert.Empty(exceptions);
			}
		}

		/// <summary>A swipe to the right goes to the next task, past the last one to the next quest; to the left back.</summary>
		[Fact]
		public void SwipesPageThroughTheTasksThenTheQuests()
		{
			using (TestGame game = Player())
			{
				OpenLog(game);
				game.Do("click btnArrowRight");
				QuestsCategory category = Host.Screen.Find<Text>("textQuestName").GetComponentInParent<QuestsCategory>();
				category.onRightSwipe();
				Assert.Equal("Perch hunt: Catch 2 kg of fish", Text("textQuestName") + ": " + Text("textDescription"));
				category.onRightSwipe();
				Assert.Equal("River trip: Fish at Swift River", Text("textQuestName") + ": " + Text("textDescription"));
				category.onLeftSwipe();
				category.onLeftSwipe();
				Assert.Equal("Perch hunt: Catch 3 perch", Text("textQuestName") + ": " + Text("textDescription"));
			}
		}
	}
}
