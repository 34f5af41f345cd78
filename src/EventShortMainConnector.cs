/*
 * Fills the short-event main screen from one message. It sets up the full-screen frame titled with
 * the event name and a quest slot for the first task. It also builds a top panel with a countdown
 * line plus ranking and prize buttons, and a wheel of promoted shop items.
 */
using UnityEngine;
using P31RestKit;
using System;
using UnityEngine.UI;
using BRARIMEX;

public class EventShortMainConnector : WindowComponent
{
	public Text RecommendedText;
	public InjectPrefab TopTextAndButtonPanel;
	public InjectPrefab QuestSlot;
	public SlotsWheel RecommendedItemsSlotsWheel;

	public void Init(EventShortMainDTO msg)
	{
		GetElementByName<InjectPrefab>("bg").GetComponentFromInstance<FullscreenWindow>().Init(msg.name, this, false);
		QuestSlot.GetComponentFromInstance<EventQuestsTaskSlot>().Init(msg.quest.tasks[0]);
		new TopTextAndButtonView(
			TopTextAndButtonPanel.GetComponentFromInstance<TopTextAndButtonConnector>(),
			msg.background,
			new Func<string>[] {
				() => {
					// The remaining seconds become a TimeSpan, so 3700 becomes 1 h 1 min 40 s for
					// Util.Timespan; at 0 or below, the timeout text is shown instead.
					int timeToEnd = msg.GetTimeToEnd();
					if (timeToEnd > 0) {
						string timespan = Util.Timespan(new System.TimeSpan(0, 0, timeToEnd));
						return @_.GetSystem<LockitSystem>().GetLockit("fls.fish.event.hub.end") + " <color=orange>" + timespan + "</color>";
					}
					else {
						return @_.GetSystem<LockitSystem>().GetLockit("str.questtimeout.name");
					}
				}
			},
			new Pair<ButtonIcon, Action>[] {
				new Pair<ButtonIcon, Action> (ButtonIcon.Podium, () => {
					@_.WindowsManager.OpenWindow<EventRanking>(false).Init(msg.name, msg.rank, msg);
				}),
				new Pair<ButtonIcon, Action> (ButtonIcon.Badge, () => {
					// Prizes opens only after the server answers the rank-reward request for this
					// event id.
					@_.Endpoints.SendAndRespond<EventRewardDTO[]>(MessageType.GET_FISH_EVENT_RANK_REWARDS, new object[] { msg.id }, true, delegate(EventRewardDTO[] rewards) {
						@_.WindowsManager.OpenWindow<Prizes>(false).Init(rewards);
					});
				})
			}
		);
		RecommendedText.text = @_.GetSystem<LockitSystem>().GetLockit("fls.newShop.promoted.items");
		// Each slot index is mapped through msg.recommended to a shop item key.
		RecommendedItemsSlotsWheel.PopulateScroll<ShopSlot>(
			(index, slot) => {
				((ShopSlot)slot).Init(@_.InitialData.shop.Items[msg.recommended[index]], null);
			},
			msg.recommended.Length);
	}
}
