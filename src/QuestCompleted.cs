using UnityEngine;
using BRARIMEX;
using System;
using UnityEngine.UI;

/// <summary>
/// Window telling the player a quest is done and listing its rewards; closing it acknowledges the
/// quest.
/// </summary>
public class QuestCompleted : WindowComponent
{
	private int _QuestId;
	public int QuestId {
		get { return _QuestId; }
	}

	public void FillWithData(int questId)
	{ 
		this._QuestId = questId;
		QuestItem quest = _.Model.QuestsModel.getQuestObjectById(questId);

		if (quest == null)
		{
			// Throws when the model does not know the quest, instead of showing an empty window.
			throw new Exception("quest object is null of int " + questId);
		}

		QuestDTO questDto = quest.questData;
		this.FillWithData(questDto);
	}

	public void FillWithData(QuestDTO quest) {

		this._QuestId = quest.id;
		
		string description = quest.name;

		
		// The first task's description replaces the quest name whenever a task exists.
		if (quest.tasks != null && quest.tasks.Count > 0) {
			description = quest.tasks[0].description;
		}
		
		GetElementByName<Text>("textDescription").text = description;
		
		
		foreach( var reward in quest.GetValueRewards()){
			RewardSlot rewardSlot = GetElementByName("rewards").AddSubWindow<RewardSlot>();
			rewardSlot.FillWithData(reward.Key, reward.Value);
		}
		
		GetElementByName("rewards").SetActive(quest.GetValueRewards().Count > 0);

		gameObject.transform.SetAsLastSibling();

	}

	private void LateUpdate(){
		// Runs every frame to keep this window's container above later windows.
		gameObject.GetComponentInParent<WindowContainer>().gameObject.transform.SetAsLastSibling();
	}
	
	public void CloseAndAcknowledge()
	{
		this.onBackClick();
	}

	/// <summary>
	/// Closing this window in any way also acknowledges the quest.
	/// </summary>
	public override void onBackClick()
	{
		_.WindowsManager.CloseWindow(this);

		_.GetSystem<QuestsSystem>().acknowledgeQuest(this.QuestId);
	}
}
