using UnityEngine;
using BRARIMEX;
using UnityEngine.UI;

/// <summary>
/// Window saying a quest ran out of time, showing its name.
/// </summary>
public class QuestFailed : WindowComponent
{
	int questId;
	
	public void fillWithData(int questId) {
		this.questId = questId;
		
		// A quest missing from the model throws a NullReferenceException on the next line.
		QuestItem quest = _.Model.QuestsModel.getQuestObjectById(questId);
		
		GetElementByName<Text>("textDescription").text = GetLockit("str.fls.quests.failed.explanation") + "\n" + quest.questData.name;

        if (_.GetSystem<LoginSystem>().firstTime)
        {
            _.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(new EventHitBuilder()
                .SetEventCategory("FirstTime").SetEventAction("QuestFailed"));
            if (_.Initializer.sendQueue)
            {
                _.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(new EventHitBuilder()
                    .SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("QuestFailed"));
            }
        }
	}
	
	
	public void closeAndAcknowledge() {
		this.onBackClick();
	}

	/// <summary>
	/// Closing this window in any way also acknowledges the quest; the window is closed before the
	/// acknowledge request is sent.
	/// </summary>
	public override void onBackClick() {
		base.onBackClick();
		_.GetSystem<QuestsSystem>().acknowledgeQuest(this.questId);
	}
}
