/*
 * Obsolete builder for the same seasonal event hub, driving an EventSeasonalMainConnector's fields
 * from outside instead of living on the window. The constructor sets up the top panel, its buttons
 * and the days strip, then requests the active day's tasks. The static UpdateTasks fills the quest
 * scroll and selects the day once the reply arrives. The selected day is kept in a static field,
 * so every instance shares it.
 */
using System;

[Obsolete]
public class EventSeasonalMainView
{
    /// <summary>
    /// Static, so it holds the last selected day across every view and window, not per instance.
    /// </summary>
    static int LastSelectedDayId = 0;

    internal EventSeasonalMainView(EventSeasonalMainConnector connector, EventInHubDTO eventInHub)
    {
        // The connector window is the owner passed to the fullscreen background.
        connector.GetElementByName<InjectPrefab>("bg").GetComponentFromInstance<FullscreenWindow>().Init(eventInHub.name, connector, false);
        // default day id is first
        LastSelectedDayId = Array.IndexOf(eventInHub.days, eventInHub.days[0]) + 1;


        /// First view
        new TopTextAndButtonView(connector.TopTextAndButton.GetComponentFromInstance<TopTextAndButtonConnector>(), eventInHub.background,
                new Func<string>[]
                {
                    () =>
                    {
                        // Zero or fewer seconds left shows the timeout string instead of a
                        // countdown.
                        int timeToEnd = eventInHub.GetTimeToEnd();
                        if(timeToEnd > 0)
                        {
                            string timeStr = Util.Timespan(new TimeSpan(0, 0, timeToEnd));
                            return _.GetSystem<LockitSystem>().GetLockit("fls.fish.event.hub.end") + " <color=orange>" + timeStr + "</color>";
                        }
                        else
                        {
                            return _.GetSystem<LockitSystem>().GetLockit("str.questtimeout.name");
                        }
                    },
                    () => _.GetSystem<LockitSystem>().GetLockit("fls.event.yourScore").Replace("{yourScore}",eventInHub.score.ToString()).Replace("{howMuchToNext}",Math.Max(eventInHub.goal - eventInHub.score,0).ToString())
                },
                new[]
                {
                    new Pair<ButtonIcon, Action>
                    (
                        ButtonIcon.Promo,
                        () =>
                        {
                            // Indexes days with the shared LastSelectedDayId minus one, so a day
                            // picked through any instance decides which day is requested.
                            _.Endpoints.SendAndRespond<EventSeasonalMainDayDTO>(BRARIMEX.MessageType.GET_SEASONAL_FISH_EVENT_DAY,
                                new object[] { eventInHub.id, eventInHub.days[LastSelectedDayId-1].id }, true, (EventSeasonalMainDayDTO tmp) =>
                                {
                                    FullscreenWithContentConnector win = _.WindowsManager.OpenWindow<FullscreenWithContentConnector>();
                                    new FullscreenWithContentView(win, eventInHub.name, tmp.recommended);
                                });
                        }
                    ),
                    new Pair<ButtonIcon, Action>
                    (
                        ButtonIcon.Podium,
                        () =>
                        {
                            // Marks each player row as RankType.Points before passing the ranking
                            // on.
                            _.Endpoints.SendAndRespond<SeasonalFishEventRankDTO>(BRARIMEX.MessageType.GET_SEASONAL_FISH_EVENT_RANK, new object[] { eventInHub.id }, true, (SeasonalFishEventRankDTO rank) =>
                            {
                                for (int i = 0; i < rank.players.Length; ++i)
                                {
                                    rank.players[i]._Type = PersonDTO.RankType.Points;
                                }
                                _.WindowsManager.OpenWindow<EventRanking>().Init(eventInHub.name, rank, eventInHub);
                            });
                        }
                    ),
                    new Pair<ButtonIcon, Action>
                    (
                        ButtonIcon.Badge,
                        () =>
                        {
                            // Opens the progress window with the event thresholds and current
                            // score.
                            _.WindowsManager.OpenWindow<EventProgressWindow>().Init(eventInHub.thresholds, eventInHub.score, eventInHub.name);
                        }
                    )
                }
            );

        /// Day clicked view
        connector.DaysPanel.GetComponentFromInstance<DaysPanel>().Init(eventInHub.id, eventInHub.days, -1, true, eventInHub.participating);
        // find active day
        int dayId = 1;
        // Falls back to day 1 when no day is both Active and has a positive end; otherwise the
        // first such day's 1-based position is used.
        foreach (DayDTO day in eventInHub.days)
            if (day._Status == DayDTO.Status.Active && day.end > 0) { dayId = Array.IndexOf(eventInHub.days, day) + 1; break; }
        // Unlike the connector's Init, no immediate ChangeSelected follows; the day is selected in
        // UpdateTasks after the reply.
        _.Endpoints.SendAndRespond<EventSeasonalMainDayDTO>(BRARIMEX.MessageType.GET_SEASONAL_FISH_EVENT_DAY, new object[] { eventInHub.id, eventInHub.days[dayId - 1].id }, false, msg =>
        {
            UpdateTasks(connector, msg.quest.tasks.ToArray(), dayId);
        });
    }

    public static void UpdateTasks(EventSeasonalMainConnector connector, QuestTaskDTO[] tasks, int selectedDayId)
    {
        // Written here, so the promo button follows the latest day whose tasks were loaded.
        LastSelectedDayId = selectedDayId;
        connector.QuestElements.PopulateScroll<EventQuestsTaskSlot>((int index, WindowElement slot) =>
        {
            (slot as EventQuestsTaskSlot).Init(tasks[index]);
        }, tasks.Length);

        // Always selects the given day, whatever its value.
        connector.DaysPanel.GetComponentFromInstance<DaysPanel>().ChangeSelected(selectedDayId);
    }

}
