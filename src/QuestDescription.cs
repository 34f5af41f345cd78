using UnityEngine.UI;
using UnityEngine;
using BRARIMEX;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Panel showing a single quest: rewards, timer, start, skip and exchange actions, and paged tasks.
/// </summary>
public class QuestDescription : WindowElement
{
	private TabsPanel tabsPanel;

	public QuestItem quest {
		get; private set;
	}

	List<QuestTaskSlot> pages;
	
	public void fillWithData(QuestItem quest) {		
		
		if (this.quest != null) {
			this.quest.onQuestTimeUpdate -= updateTime;
			this.quest.onQuestFailed -= onQuestFailed;
		}
		this.quest = quest;
		
		GetElementByName("panelShowQuest").SetActive(!this.quest.questData.acknowledged);
		
		GetElementByName("panelDownBg").SetActive(!this.quest.questData.acknowledged);
		
		GetElementByName("panelAcknowledged").SetActive(this.quest.questData.acknowledged);

		// An acknowledged quest only shows the assignment countdown and skips the rest of the
		// setup.
		if (this.quest.questData.acknowledged) {
			GetElementByName<TimerComponent>("timerComponent").initAndStart(this.quest.questData.assignmentDuration);
		} else {
			fillQuestInfo();
		}
	}

	private void fillQuestInfo() {
		var rewards = quest.questData.GetValueRewards().ToList();

		// The explanation text replaces the reward slots when there are no rewards or more than 3.
		GetElementByName("textQuestExplain").SetActive(rewards.Count > 3 || rewards.Count == 0);
		
		GetElementByName("rewardsContent").SetActive(rewards.Count < 4 && rewards.Count > 0);
		
		GetElementByName("rewardsContent").RemoveChildren();
		
		if (rewards.Count < 4 && rewards.Count > 0) {
			foreach (var reward in rewards) {
				RewardSlot rewardSlot = GetElementByName("rewardsContent").AddSubWindow<RewardSlot>();
				rewardSlot.FillWithData(reward.Key, reward.Value);
			}
		}
		
		GetElementByName("panelExchangeSkip").SetActive(quest.questData.category == "club");		
		
		GetElementByName("buttonStartQuest").SetActive(quest.questData._Status != QuestStatus.Active && quest.questData.category != "club" );

        // Tutorial quests always show the button, and it is relabelled as a go-to button.
        if (quest.questData.category == "tutorial")
        {
            GetElementByName("buttonStartQuest").SetActive(true);
            GetElementByName("buttonStartQuest").GetComponentsInChildren<Text>()[0].text = _.GetSystem<LockitSystem>().GetLockit("mobile.quests.goto");
        }
		
		GetElementByName("panelToEnd").SetActive(quest.questData._Status == QuestStatus.Active && quest.questData.timeRemaining > 0 && quest.questData.category != "club");

		// Subscribing here and again in onTrueStartQuest can attach the handlers twice if the same
		// instance goes through both.
		if( quest.questData._Status == QuestStatus.Active && quest.questData.timeRemaining > 0 && quest.questData.category != "club"){
			updateTime(0);			
			quest.onQuestTimeUpdate += updateTime;
			quest.onQuestFailed += onQuestFailed;
			
			// Starts the countdown only if nothing else has started it, so the timer is not
			// double-subscribed.
			if( !quest.markedForTimer ){
				quest.startQuest();			
			}
		}
		
		// Task slots are created lazily in showTask; the list holds one null per task to start
		// with.
		pages = new List<QuestTaskSlot>();
		
		for( int i = 0; i < quest.questData.tasks.Count; i++){
			pages.Add( null );
		}
		
		// Keeps the current page across a refill when the new quest still has that page.
		int curPage = 0;
		
		if( this.tabsPanel != null ){
			curPage = this.tabsPanel.currentPage;	
		}
		
		if( curPage >= quest.questData.tasks.Count ){
			curPage = 0;
		}
		
		this.tabsPanel = new TabsPanel{
			numberOfTabs = quest.questData.tasks.Count
		};

		this.tabsPanel.OnCurrentPageChanged += showTask;
		// Setting the page after subscribing calls showTask for the first page.
		this.tabsPanel.currentPage = curPage;
	}
	
	public void updateCurrent(){
		
		if( quest == null || quest.questData == null || quest.questData.tasks == null || pages.Count == 0 ) return;
		
		// Throws when the current page's slot has not been built yet or has no matching task.
		pages[this.tabsPanel.currentPage].updateCurrent(quest.questData.tasks[this.tabsPanel.currentPage]);
		
	}

	public void updateTime(double timeDiff) {
		GetElementByName<Text>("textQuestTimeValue").text = Util.timestampToString(quest.questData.timeRemaining);
	}

	public void onQuestFailed() {
		GetElementByName("textQuestTimeLabel").SetActive(false);
		GetElementByName("textQuestTimeValue").SetActive(false);
	}

	public void onStartQuestClick() {
		_.GetSystem<QuestsSystem>().onStartEvent();
        if (quest.questData.category != "tutorial")
        {
            // The window passes itself so onStartQuest can call onTrueStartQuest once the server
            // confirms.
            _.GetSystem<QuestsSystem>().startQuest(this.quest.questData.id, this);
        }
        else
        {
            // Tutorial quests do not start on the server; the player is sent to the main screen
            // instead.
            _.WindowsManager.GoToMainScreen();
        }
	}

	public void onTrueStartQuest() {

        // Analytics events are only sent on the player's first session.
        if (_.GetSystem<LoginSystem>().firstTime)
        {
            _.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(new EventHitBuilder()
                .SetEventCategory("FirstTime").SetEventAction("StartQuestButton"));
            if (_.Initializer.sendQueue)
            {
                _.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(new EventHitBuilder()
                    .SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue).SetEventAction("StartQuestButton"));
            }
        }

		GetElementByName("buttonStartQuest").SetActive(false);
		GetElementByName("panelToEnd").SetActive(true);
		updateTime(0);
		quest.onQuestTimeUpdate += updateTime;
		quest.onQuestFailed += onQuestFailed;
		if( !quest.markedForTimer ){
			quest.startQuest();
		}
	}

	public void onBtnRightClicked() {
		onRightClicked();
	}

	public bool onRightClicked() {
		// Returns false at the last page or before setup, so the caller knows nothing moved.
		if (this.tabsPanel == null || this.tabsPanel.currentPage == this.tabsPanel.numberOfTabs - 1)
			return false;

		this.tabsPanel.currentPage++;

		return true;
	}
	
	public void onBtnLeftClicked() {
		onLeftClicked();
	}

	public bool onLeftClicked() {
		if (this.tabsPanel == null || this.tabsPanel.currentPage == 0)
			return false;

		this.tabsPanel.currentPage--;

		return true;
	}
	
	private void showTask() {
		GetElementByName("taskPanel").HideChildren();

		// Each slot is built and filled on first visit, then only reactivated later.
		if( pages.Count == 0 ){
			// A quest with no tasks has no slot to build or show.
		} else if( pages[this.tabsPanel.currentPage] == null ){
			pages[this.tabsPanel.currentPage] = GetElementByName("taskPanel").AddSubWindow<QuestTaskSlot>();
			pages[this.tabsPanel.currentPage].fillWithData(quest.questData.tasks[this.tabsPanel.currentPage]);
		} else {
			pages[this.tabsPanel.currentPage].gameObject.SetActive( true );
		}

		GetElementByName("btnArrowLeft").SetActive(quest.questData.tasks.Count > 1 && this.tabsPanel.currentPage > 0);
		GetElementByName("btnArrowRight").SetActive(quest.questData.tasks.Count > 1 && this.tabsPanel.currentPage < this.tabsPanel.numberOfTabs - 1);
	}

	/// <summary>
	/// Detaches from the QuestItem, which lives on in the model, so its events no longer reach a
	/// destroyed window.
	/// </summary>
	protected virtual void OnDestroy() {
		if ( quest == null ) return;
		
		quest.onQuestTimeUpdate -= updateTime;
		quest.onQuestFailed -= onQuestFailed;
	}

	public void onExchangeButtonClick()
	{		
		var window = _.WindowsManager.OpenWindow<YesNoCurrencyWindow>();
		// getCurrency returns null when all prices are zero: the exchange is then free.
		var currency = quest.questData.skip.getCurrency() ?? new Pair<Currency, int>(Currency.Silver, 0);
		window.init(GetLockit("str.fls.quests.question_skip"), GetLockit("str.fls.quests.button_skip"), currency.x, currency.y, () => { _.GetSystem<QuestsSystem>().exchangeQuest(quest); }, true);
	}
	
	public void onSkipButtonClick()
	{   
		var window = _.WindowsManager.OpenWindow<YesNoCurrencyWindow>();
		var currency = quest.questData.bribe.getCurrency() ?? new Pair<Currency, int>(Currency.Silver, 0);
		window.init(GetLockit("str.fls.quests.question_bribe"), GetLockit("skip"), currency.x, currency.y, () => { _.GetSystem<QuestsSystem>().skipQuest(quest); }, true);
	}
}
