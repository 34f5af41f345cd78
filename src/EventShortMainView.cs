/*
 * A constructor-based variant of EventShortMainConnector.Init, marked obsolete, that fills the
 * same screen. It works through the public QuestSlot, TopTextAndButtonPanel, RecommendedText and
 * RecommendedItemsSlotsWheel fields of the connector it is given. Constructing it is its whole
 * effect; the object keeps no state.
 */
using BRARIMEX;
using UnityEngine;
using UnityEngine.UI;
using System;
[System.ObsoleteAttribute]
public class EventShortMainView
{
    internal EventShortMainView(EventShortMainConnector connector, EventShortMainDTO msg)
    {
        connector.GetElementByName<InjectPrefab>("bg").GetComponentFromInstance<FullscreenWindow>().Init(msg.name, connector, false);
        // Only the first quest task is shown, so the quest needs at least one task.
        connector.QuestSlot.GetComponentFromInstance<EventQuestsTaskSlot>().Init(msg.quest.tasks[0]);
        new TopTextAndButtonView(
            connector.TopTextAndButtonPanel.GetComponentFromInstance<TopTextAndButtonConnector>(),
            msg.background,
            new Func<string>[] {
                () => {
					// Runs on every call rather than once here, so each call reads the current
					// msg.GetTimeToEnd().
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
                    // The reward list is fetched on each button press, with msg.id as the only
                    // argument.
                    @_.Endpoints.SendAndRespond<EventRewardDTO[]>(MessageType.GET_FISH_EVENT_RANK_REWARDS, new object[] { msg.id }, true, delegate(EventRewardDTO[] rewards) {
                        @_.WindowsManager.OpenWindow<Prizes>(false).Init(rewards);
                    });
                })
            }
        );
        connector.RecommendedText.text = @_.GetSystem<LockitSystem>().GetLockit("fls.newShop.promoted.items");
        // The wheel gets msg.recommended.Length slots, and slot i shows the shop item keyed by
        // msg.recommended[i].
        connector.RecommendedItemsSlotsWheel.PopulateScroll<ShopSlot>(
            (index, slot) =>
            {
                ((ShopSlot)slot).Init(@_.InitialData.shop.Items[msg.recommended[index]], null);
            },
            msg.recommended.Length);
    }
}
