/*
 * Keeps the player's quests per category, merges server updates into them, and turns the changes
 * into events. The constructor needs _.MessageDispatcher to be built already, because it fetches
 * QuestsSystem and subscribes that system's display methods; clear removes them. updateQuestsModel
 * sends club, normal, tutorial and talent categories through updateNormal, which stores items and
 * collects completed and expired ids. Seasonal categories go through updateSeasonal, which only
 * sets flags. Completions and expiries then take precedence over progress and new-quest notices.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestsModel {
	/// <summary>
	/// Keys are fixed to the five categories in the constructor, so any other category name makes
	/// an indexer lookup throw KeyNotFoundException.
	/// </summary>
	private Dictionary<string, List<QuestItem>> currentQuests;
	/// <summary>
	/// Rebuilt on each update as the sum of every category's unvisited count.
	/// </summary>
	private int unvisitedQuests;
	private readonly QuestsSystem questsSystem;

	public const string QUEST_CATEGORY_SEASONAL_EVENT = "seasonalEvent";
    public const string QUEST_CATEGORY_TUTORIAL = "tutorial";
    public const string QUEST_CATEGORY_NORMAL  = "normal";
	public const string QUEST_CATEGORY_TALENT = "talent";
	public const string QUEST_CATEGORY_CLUB = "club";
	
	public QuestsModel()
	{
		currentQuests = new Dictionary<string, List<QuestItem>> {
			{ QUEST_CATEGORY_TUTORIAL, new List<QuestItem>() },
			{ QUEST_CATEGORY_NORMAL, new List<QuestItem>() },
			{ QUEST_CATEGORY_SEASONAL_EVENT, new List<QuestItem>() },
			{ QUEST_CATEGORY_TALENT, new List<QuestItem>() },
			{ QUEST_CATEGORY_CLUB, new List<QuestItem>() },
		};
		unvisitedQuests = 0;

		questsSystem = (QuestsSystem)_.MessageDispatcher.getSystem(typeof(QuestsSystem));
		// Both completion handlers run in subscription order: the tooltip first, then the
		// completed view.
		questCompleted += questsSystem.showQuestTooltipFinished;
		questCompleted += questsSystem.showQuestCompleted;
		questProgressed += questsSystem.showQuestTooltipProgressed;
		questExpired += questsSystem.showQuestFailed;
	}

    public bool getIsQuestCompletedNull()
    {
        return questCompleted == null;
    }

	public void CompleteTheQuest(int id)
    {
        // Invokes the event directly, which throws NullReferenceException when it has no
        // subscribers; getIsQuestCompletedNull can check this first.
        questCompleted(id);
    }


	internal void skipQuest(QuestDTO quest) {
		// Removes every item with that id, but only within the quest's own category.
		currentQuests[quest.category].RemoveAll(q => q.questData.id == quest.id);
	}

	public List<QuestItem> getQuestsInCategory(string categoryId, bool onlyNotFinished = false) {
		List<QuestItem> quests = currentQuests[categoryId];
		// Club quests without a difficulty are left out of the result.
		if (categoryId == QUEST_CATEGORY_CLUB) {
			quests = quests.Where(q => q.questData.difficulty != null).ToList();
		}
		// onlyNotFinished drops failures and successes, except club successes, which stay listed.
		// Without the filter, a non-club call returns the stored list itself, so changing the
		// result changes the model.
		return onlyNotFinished ?
			quests.Where(quest =>
				!(quest.questData._Status == QuestStatus.Failure
					|| (quest.questData._Status == QuestStatus.Success && quest.questData.category != QUEST_CATEGORY_CLUB)	
					)
			).ToList() : quests;
	}

	public QuestItem getQuestObjectById(int questId) {
		// Searches every category and returns null if no quest has the id.
		return currentQuests.SelectMany(keyValue => keyValue.Value).FirstOrDefault(quest => quest.questData.id == questId);
	}

	internal void aknowledgeQuest(int questId) {
		foreach (KeyValuePair<string, List<QuestItem>> category in currentQuests) {
			foreach (QuestItem questItem in category.Value) {
				if (questItem.questData.id == questId) {
					// Marks every matching item in every category.
					questItem.questData.acknowledged = true;
				}
			}
		}
	}

	internal void replaceOneQuest(QuestDTO quest) {
		foreach (QuestItem questItem in currentQuests[quest.category]) {
			if (questItem.questData.id == quest.id) {
				// Swaps in the new data but keeps the same QuestItem object, so anything holding
				// it sees the update.
				questItem.questData = quest;
			}
		}
	}

	public void updateQuestsModel(QuestsCategoryDTO[] quests)
	{
		bool isAnyProgressedQuest = false;
		List<int> completedQuestsId = new List<int>(); 
		List<int> expiredQuestsId = new List<int>();
		unvisitedQuests = 0;
		bool isAnyProgressedEventQuest = false;
		bool isAnyCompletedEventQuest = false;

		foreach(QuestsCategoryDTO category in quests) {
			switch(category.category){
				case QuestsModel.QUEST_CATEGORY_NORMAL:
                case QuestsModel.QUEST_CATEGORY_TUTORIAL:
				case QuestsModel.QUEST_CATEGORY_TALENT:
				case QuestsModel.QUEST_CATEGORY_CLUB:
					// The progress flag is passed in and returned so it builds up across
					// categories.
					isAnyProgressedQuest = updateNormal (isAnyProgressedQuest, completedQuestsId, expiredQuestsId, category);
					break;
				case QuestsModel.QUEST_CATEGORY_SEASONAL_EVENT:
					updateSeasonal (ref isAnyProgressedEventQuest, ref isAnyCompletedEventQuest, category);
					break;
				default:
					break;
			}
		}

		// Example: one quest progresses while another completes in the same update, so the
		// completed list is non-empty and only questCompleted fires. When both lists are empty,
		// progress beats the new-quest notice.
		if (completedQuestsId.Count == 0 && expiredQuestsId.Count == 0) {
			if (isAnyProgressedQuest && questProgressed != null) {
				questProgressed ();
			} else if (unvisitedQuests > 0 && questNewCame != null) {
				questNewCame ();
			}
		} else {
			if (questExpired != null) {
				// All expiries fire before any completions.
				foreach( int questId in expiredQuestsId ) {
					questExpired( questId );
				}
			}
			if (questCompleted != null) {
				foreach(int questId in completedQuestsId) {
					questCompleted( questId );	
				}	
			}
		}

		// A completed event quest suppresses the event progress notice.
		if (isAnyCompletedEventQuest) {
			if (eventQuestCompleted != null) {
				eventQuestCompleted();
			}
		} else if (isAnyProgressedEventQuest) {
			if (eventQuestProgressed != null) {
				eventQuestProgressed();
			}
		}
	}

	private static void updateSeasonal(ref bool isAnyProgressedEventQuest, ref bool isAnyCompletedEventQuest, QuestsCategoryDTO questsCategory) {
		List<QuestDTO> quests = questsCategory.quests;
		// One item is reused for every seasonal quest and never stored, so seasonal quests are not
		// kept in currentQuests.
		QuestItem questItem = new QuestItem();
		foreach (QuestDTO quest in quests) {
			questItem.updateQuestItem(quest);
			if (questItem.progressed) {
				if (questItem.questData._Status == QuestStatus.Success) {
					isAnyCompletedEventQuest = true;
					// Stops at the first completed quest, since completion outranks progress.
					break;
				} else {
					isAnyProgressedEventQuest = true;
				}
			}
		}
	}

	private bool updateNormal(bool isAnyProgressedQuest, ICollection<int> completedQuestsId, ICollection<int> expiredQuestsId, QuestsCategoryDTO questsCategory) {
		List<QuestItem> questItems = currentQuests[questsCategory.category];
		// A null quest list adds no items, but the category's unvisited count is still added.
		if(questsCategory.quests != null) {
			foreach (QuestDTO quest in questsCategory.quests) {
				// Matches by id, and ids not seen before are appended as new items.
				QuestItem questItem = questItems.FirstOrDefault(t => t.questData.id == quest.id);
				if (questItem == null) {
					questItem = new QuestItem();
					questItems.Add(questItem);
				}
				questItem.updateQuestItem(quest);
				// Unacknowledged successes and failures are reported on every update until
				// aknowledgeQuest marks them.
				if (questItem.questData._Status == QuestStatus.Success && !questItem.questData.acknowledged) {
					completedQuestsId.Add(questItem.questData.id);
				} else if (questItem.questData._Status == QuestStatus.Failure && !questItem.questData.acknowledged) {
					expiredQuestsId.Add(questItem.questData.id);
				} else if (questItem.progressed) {
					isAnyProgressedQuest = true;
				}
			}
		}
		unvisitedQuests += questsCategory.unvisited;
		return isAnyProgressedQuest;
	}

	public void clear() {
		questProgressed -= questsSystem.showQuestTooltipProgressed;
		// Setting the event to null also drops any other subscribers; questNewCame and the
		// event-quest events are left untouched.
		questProgressed = null;
        questCompleted -= questsSystem.showQuestCompleted;
		questCompleted -= questsSystem.showQuestTooltipFinished;
        questCompleted = null;
		questExpired -= questsSystem.showQuestFailed;
		questExpired = null;
	}

	protected virtual void OnDestroy() {
		clear();
	}

	#region Delegates and events
	
	delegate void QuestExpiredDelegate(int questId);  // quest got in failure state
	private event QuestExpiredDelegate questExpired;
	
	/// <summary>
	/// The id defaults to 0 when the caller omits it.
	/// </summary>
	public delegate void QuestCompletedDelegate( int questId = 0);
	public event QuestCompletedDelegate questCompleted;
	
	delegate void QuestNewCameDelegate(); // quest got in active state first time
	private event QuestNewCameDelegate questNewCame;

	private event QuestProgressedDelegate questProgressed; // progress changed
	delegate void QuestProgressedDelegate();
	
	public delegate void EventQuestProgressedDelegate(); // event quest progressed
	public event EventQuestProgressedDelegate eventQuestProgressed; 
	
	public delegate void EventQuestCompletedDelegate(); // event quest completed
	public event EventQuestCompletedDelegate eventQuestCompleted;	
	
	#endregion
	
}
