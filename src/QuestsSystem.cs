using UnityEngine;
using BRARIMEX;
using System.Collections.Generic;
using System.Linq;
using System;


/// <summary>
/// Sends quest requests, routes server replies to the quest windows and times the main-screen quest
/// tooltip.
/// </summary>
public class QuestsSystem : AGameSystem
{
	public delegate void OnTooltipHide();
	public static event OnTooltipHide onTooltipHide;
	
	public Sprite QuestTaskSlotImageFish, QuestTaskSlotImageNet,
					QuestTaskSlotBgCompleted, QuestTaskSlotBgFailed;
	
	public event System.Action onStart;
	public event System.Action onGetQuestsEvnt;
	public event System.Action onEndQuestEvent;
	
	private double sinceTooltipOpen = 0;
	private bool _tooltipActive = false;
	
	public List<QuestItem> tutorialQuests { private get; set; }

	public int getTutorialItemId(int? questId) {
			if ( questId == null ) {
				throw new Exception("questId jest Nullem, questId = "+questId);	
			}
			// Throws a NullReferenceException when no tutorial quest has this id, and
			// IndexOutOfRange when it has no tasks.
			QuestItem tutorialQuest = tutorialQuests.FirstOrDefault(q => q.questData.id == questId && questId != null );
			
			return tutorialQuest.questData.tasks[0].id;			
	}

	[SubscribeTo(typeof(QuestsCategoryDTO[]))]
	public void onGetQuests(MessageType mt, QuestsCategoryDTO[] msg, JS.Data json = null, object openWnd = null)
	{

		_.Model.QuestsModel.updateQuestsModel(msg);

		Quests wnd = _.WindowsManager.GetWindow<Quests>();

		// A reply caused by a buy button only refreshes the open window.
		if (openWnd is BuyButtonComponent && wnd != null)
		{
			wnd.updateCurrent();
		}

		// Only a boolean true reopens the window; it is closed first so it gets rebuilt from fresh
		// model data.
		if (openWnd is Boolean && (Boolean) openWnd)
		{
			if (wnd != null)
			{
				_.WindowsManager.CloseWindow<Quests>();
			}

			wnd = _.WindowsManager.OpenWindow<Quests>();
			wnd.fillWithData();
		}
	}

	public void onQuestWndOpen() {
		if( this.onGetQuestsEvnt != null ){
			this.onGetQuestsEvnt();
		}
	}
	
	public void onStartEvent(){
		if( this.onStart != null ){
			this.onStart();
		}
	}
	
	internal void skipQuest(QuestItem quest)
	{
		object[] parameters = { quest.questData.id };
		_.Endpoints.Send(MessageType.SKIP_QUEST, parameters, true, quest.questData.id);
	}

	internal void exchangeQuest(QuestItem quest)
	{
		object[] parameters = { quest.questData.id };
		_.Endpoints.Send(MessageType.EXCHANGE_QUEST, parameters, true, quest.questData.id);
	}

	[SubscribeTo(typeof(SkipExchangeQuestDTO))]
	public void onBribeQuest(MessageType mt, SkipExchangeQuestDTO msg, JS.Data json = null, object questId = null)
	{
		// This reply type is shared with other messages, so only skip and exchange replies are
		// handled.
		if (mt != MessageType.SKIP_QUEST && mt != MessageType.EXCHANGE_QUEST) { return; }

		if (msg.success ) {
			_.Model.QuestsModel.skipQuest(msg.quest);

			Quests wnd = _.WindowsManager.GetWindow<Quests>();

			if (wnd != null)
			{
				wnd.updateCurrent();
				wnd.fillWithData();
				wnd.setLastPage();
			}

			// A skip can complete the quest outright, and then the completed window is shown
			// straight away.
			if (msg.quest._Status == QuestStatus.Success)
			{ 
				QuestCompleted completed = _.WindowsManager.OpenWindow<QuestCompleted>();
				completed.FillWithData(msg.quest); 
			}
		}
		
	}

	[SubscribeTo(typeof(AcknowledgeQuestDTO))]
	public void onAcknowledgeQuest(MessageType mt, AcknowledgeQuestDTO msg, JS.Data json = null, object questId = null) 
	{
		// The quest id comes back as the extra object passed to Send in acknowledgeQuest.
		if (questId != null) {
			_.Model.QuestsModel.aknowledgeQuest((int) questId);
		}

		Quests wnd = _.WindowsManager.GetWindow<Quests>();

		if (wnd != null)
			wnd.updateCurrent();
	}

	[SubscribeTo(typeof(bool))]
	public void onStartQuest(MessageType mt, bool msg, JS.Data json = null, object data = null) 
	{
		// The description window passed to startQuest comes back here and switches to its
		// running-timer state only on success.
		if (mt == MessageType.START_QUEST && msg && data != null)
		{
			((QuestDescription)data).onTrueStartQuest();
		}
	}

	public void getQuests(bool openWnd = false)
	{
		_.Endpoints.Send(MessageType.GET_QUESTS, null, true, openWnd);
	}

	public void acknowledgeQuest(int questId)
	{
		object[] parameters = { questId };
		_.Endpoints.Send(MessageType.ACKNOWLEDGE_QUEST, parameters, true, questId);
	}

	public void startQuest(int questId, QuestDescription questDescriptionWnd = null)
	{
		object[] parameters = { questId };
		_.Endpoints.Send(MessageType.START_QUEST, parameters, true, questDescriptionWnd);
	}

	public void openQuests()
	{
		getQuests(true);
	}

	public void showQuestCompleted(int questId) {

		// Skips opening a second completed window for the same quest.
		bool showed = false;
		QuestCompleted[] wnds = _.WindowsManager.GetWindows<QuestCompleted>();
		for (int i = 0; i < wnds.Length; i++) {
			if (wnds[i].QuestId == questId) {
				showed = true;
				break;
			}
		}
		if (!showed) {
			if( this.onEndQuestEvent != null ){
				this.onEndQuestEvent();
			}
			
			QuestCompleted wnd = _.WindowsManager.OpenWindow<QuestCompleted>();
			wnd.FillWithData(questId);
		}		
	}

	public void showQuestFailed(int questId) {
		QuestFailed wnd = _.WindowsManager.OpenWindow<QuestFailed>();
		wnd.fillWithData(questId);
		
		this.tooltipActive = true;
		_.WindowsManager.GetWindow<MainScreenWindow>().showTooltipQuest( "questMgrTimeOutMsg" );
	}
	
	public void showQuestTooltipFinished( int questId = 0 ) {
		this.tooltipActive = true;
		_.WindowsManager.GetWindow<MainScreenWindow>().showTooltipQuest( "questMgrFinisherMsg" );
	}
	
	public void showQuestTooltipProgressed() {
		this.tooltipActive = true;
		_.WindowsManager.GetWindow<MainScreenWindow>().showTooltipQuest( "questMgrProgressQuestBaloon" );
	}
	
	public bool tooltipActive {
		get{ return this._tooltipActive; }
		set{
			// Turning the tooltip on also enables this component so Update runs; setting it to
			// false disables it again.
			this.enabled = value;
			this._tooltipActive = value;
			if ( value ) {
				this.sinceTooltipOpen = 0.0d;
			}
		}
	}
	
	private void Update() {
		if( !this._tooltipActive ) return;
		
		this.sinceTooltipOpen += _.Timer.realDeltaTime;
		
		// Hides the tooltip after more than 5 seconds of real time.
		if( this.sinceTooltipOpen > 5.0d ) {
			MainScreenWindow mainWnd = _.WindowsManager.GetWindow<MainScreenWindow>();
			
			if( mainWnd != null ) {
				mainWnd.hideTooltipQuest();
			}
			
			this.sinceTooltipOpen = 0.0d;
			
			// With no onTooltipHide listener it returns before tooltipActive is reset, so the
			// tooltip stays active and the hide repeats every 5 seconds.
			if( onTooltipHide == null ) return;
			
			onTooltipHide();
			
			this.tooltipActive = false;
		}
	}
}
