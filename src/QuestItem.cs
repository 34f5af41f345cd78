using UnityEngine;
using BRARIMEX;

/// <summary>
/// Client-side wrapper around a QuestDTO that counts down the remaining time while subscribed to
/// the timer.
/// </summary>
public class QuestItem
{
	public QuestDTO questData;

	private bool _markedForTimer = false;
	public delegate void OnQuestFailed();
	public event OnQuestFailed onQuestFailed;
	public delegate void OnQuestTimeUpdate(double timeDiff);
	public event OnQuestTimeUpdate onQuestTimeUpdate;

	public bool markedForTimer {
		get { return _markedForTimer; }
	}


	public QuestItem(QuestDTO _questData)
	{
		Debug.Log("QuestItem.constructor");

		questData = _questData;

		_markedForTimer = false;

		// A quest loaded as active with time left starts ticking at once.
		if (questData._Status == QuestStatus.Active && questData.timeRemaining > 0) {
			startQuest();
		}

	}

	public QuestItem(){
		questData = new QuestDTO ();
	}

	/// <summary>
	/// True when at least one task reports progress; false for a quest with no tasks.
	/// </summary>
	public bool progressed {
		get {
			foreach( QuestTaskDTO task in questData.tasks ){
				if( task.progress ){
					return true;
				}
			}

			return false;
		}
	}
	public void updateQuestItem(QuestDTO questDto) {
		questData.updateQuestDTO(questDto);

		// The markedForTimer check keeps a second update from subscribing updateTime twice, which
		// would count down at double speed.
		if (questData._Status == QuestStatus.Active && questData.timeRemaining > 0 && !_markedForTimer) {
			startQuest();
		} else if (questData._Status != QuestStatus.Active && _markedForTimer) {
			_.Timer.onEachSecondWithTime -= updateTime;
			_markedForTimer = false;
		}
	}

	public void updateTime(double timeDiff) {
		// The fraction is dropped, so a diff of 0.9 seconds subtracts nothing.
		questData.timeRemaining -= (int)timeDiff;

		// On expiry it unsubscribes first, then refreshes the quest list from the server, then
		// raises onQuestFailed exactly once.
		if (questData.timeRemaining <= 0 && _markedForTimer) {
			_.Timer.onEachSecondWithTime -= updateTime;
			((QuestsSystem)_.MessageDispatcher.getSystem(typeof(QuestsSystem))).getQuests();
			_markedForTimer = false;

			if( this.onQuestFailed != null ) this.onQuestFailed();
		} else if( this.onQuestTimeUpdate != null ) {
			this.onQuestTimeUpdate(timeDiff);
		}
	}

	public void startQuest() {
		_.Timer.onEachSecondWithTime += updateTime;
		_markedForTimer = true;
	}

	protected virtual void OnDisable() {
		_.Timer.onEachSecondWithTime -= updateTime;
	}
}
