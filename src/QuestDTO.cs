using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Quest data as received from the server; status arrives as a string and is parsed into _Status.
/// </summary>
public class QuestDTO
{
	public int id;
	public string name;
	public string description;
	public string category;
	public string type;
	public QuestStatus _Status;
	public bool visited;

    //Exchange
	public SkipDTO skip;
	
	public int rewardSilver;
	public int rewardGold;
	public int rewardGems;
	public int rewardExp;
	public int rewardTalentPts;
	public int clubBuffPoints;
	public int seasonalEventPoints;
	public List<QuestTaskDTO> tasks = new List<QuestTaskDTO>();

	/// <summary>
	/// Price of skipping the quest.
	/// </summary>
	public BribeDTO bribe;
	/// <summary>
	/// time is the total duration and trem the remaining time, which timeRemaining exposes.
	/// </summary>
	public int time;
	public int trem;
	public double startedOn;
	public string difficulty;
	public bool acknowledged;
	public int assignmentDuration;
	public IngamePointsDTO ingame_points;

	/// <summary>
	/// Unknown status strings throw an ArgumentException during deserialization.
	/// </summary>
	public string status {
		set {
			_Status = QuestStatus.FromString( value );
		}
	}

	/// <summary>
	/// Zero and negative amounts are dropped, e.g. gold 0 and exp 50 gives only {Exp: 50}.
	/// </summary>
	public Dictionary<Currency,int> GetValueRewards(){
		var ret = new Dictionary<Currency,int>{
			{Currency.Gold,rewardGold},
			{Currency.Exp, rewardExp},
			{Currency.Silver, rewardSilver},
			{Currency.Gems, rewardGems},
			{Currency.TalentPoints, rewardTalentPts},
			{Currency.ClubBuffPoints, clubBuffPoints}
		};
		if(ingame_points != null) {
			// Club rank points are added only when ingame_points is present.
			ret.Add(Currency.PrestigePoints, ingame_points.club_rank);
		}

		return ret.Where(t => t.Value > 0).ToDictionary(kvp=>kvp.Key,kvp=>kvp.Value);
	}

	[Obsolete("Refactor it - remove QuestItem and just have QuestDTO with functionality")]
	public void updateQuestDTO(QuestDTO quest) {
		id = quest.id;
		name = quest.name;
		description = quest.description;
		category = quest.category;
		type = quest.type;
		_Status = quest._Status;
		visited = quest.visited;
		rewardSilver = quest.rewardSilver;
		rewardGold = quest.rewardGold;
		rewardGems = quest.rewardGems;
		rewardExp = quest.rewardExp;
		rewardTalentPts = quest.rewardTalentPts;
		clubBuffPoints = quest.clubBuffPoints;
		seasonalEventPoints = quest.seasonalEventPoints;
		ingame_points = quest.ingame_points;
		time = quest.time;
		trem = quest.trem;
		startedOn = quest.startedOn;
		skip = quest.skip;
		bribe = quest.bribe;
		acknowledged = quest.acknowledged;
		assignmentDuration = quest.assignmentDuration;
		difficulty = quest.difficulty;

		// Existing task objects are reused by index and new ones appended; surplus old tasks are
		// kept when the new list is shorter.
		for (int i = 0; quest.tasks != null && i < quest.tasks.Count; ++i) {
			QuestTaskDTO task;

			if (i < tasks.Count) {
				task = tasks[i];
			} else {
				task = new QuestTaskDTO();
				tasks.Add(task);
			}

			task.fromServer(quest.tasks[i]);
		}	
	}

	public int timeRemaining {
		get {
			return trem;
		}
		set {
			trem = value;
		}
	}
}
