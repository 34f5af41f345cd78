/*
 * Builds a seasonal event hub window: a top panel with time-left and score lines plus promo,
 * ranking and progress buttons, a days strip, and a scroll of the selected day's quest tasks. Init
 * picks the first active day, requests its data and fills the tasks when the reply comes. Clicking
 * a day calls onDaysClick, which does the same for that day. UpdateTasks records the chosen day in
 * LastSelectedDayId, which the promo button later uses to request that day's recommendations.
 */
using System;

public class EventSeasonalMainConnector : WindowComponent
{
    public InjectPrefab TopTextAndButton;
    public InjectPrefab DaysPanel;
    public SlotsWheel QuestElements;
    /// <summary>
    /// 1-based position of the selected day in eventInHub.days; the promo button indexes days with
    /// it minus one.
    /// </summary>
    private int LastSelectedDayId = 0;
    /// <summary>
    /// EventId and StringDayId go to the server; DayId is the 1-based position passed on to
    /// UpdateTasks.
    /// </summary>
    public void onDaysClick(int EventId, string StringDayId, int DayId)
    {
        _.Endpoints.SendAndRespond<EventSeasonalMainDayDTO>(BRARIMEX.MessageType.GET_SEASONAL_FISH_EVENT_DAY, new object[] { EventId, StringDayId}, true, (EventSeasonalMainDayDTO msg) => {
            EventSeasonalMainConnector c = _.WindowsManager.GetWindow<EventSeasonalMainConnector>();
            UpdateTasks(msg.quest.tasks.ToArray(), DayId);
        });
    }
    public void Init(EventInHubDTO eventInHub)
    {
        GetElementByName<InjectPrefab>("bg").GetComponentFromInstance<FullscreenWindow>().Init(eventInHub.name, this, false);
        // default day id is first
        LastSelectedDayId = Array.IndexOf(eventInHub.days, eventInHub.days[0]) + 1;


        /// First view
        new TopTextAndButtonView(TopTextAndButton.GetComponentFromInstance<TopTextAndButtonConnector>(), eventInHub.background,
                new Func<string>[]
                {
                    () =>
                    {
                        // Seconds left; e.g. 3700 becomes a TimeSpan of 1 h 1 min 40 s before
                        // formatting, while zero or less shows the timeout text instead.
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
                            // Requests the last selected day's data for its recommended list; e.g.
                            // LastSelectedDayId 2 sends days[1].id.
                            _.Endpoints.SendAndRespond<EventSeasonalMainDayDTO>(BRARIMEX.MessageType.GET_SEASONAL_FISH_EVENT_DAY,
                                new object[] { eventInHub.id, eventInHub.days[LastSelectedDayId - 1].id }, true, (EventSeasonalMainDayDTO tmp) =>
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
                            // Every returned player is marked RankType.Points before EventRanking
                            // receives the data.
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
                            _.WindowsManager.OpenWindow<EventProgressWindow>().Init(eventInHub.thresholds, eventInHub.score, eventInHub.name);
                        }
                    )
                }
            );

        /// Day clicked view
        DaysPanel.GetComponentFromInstance<DaysPanel>().Init(eventInHub.id, eventInHub.days, -1, true, eventInHub.participating);
        // find active day
        int dayId = 1;
        // The first day that is Active and has a positive end wins, as a 1-based position; e.g.
        // statuses Finished, Active, Locked give 2, and no match keeps 1.
        foreach (DayDTO day in eventInHub.days)
            if (day._Status == DayDTO.Status.Active && day.end > 0) { dayId = Array.IndexOf(eventInHub.days, day) + 1; break; }
        // Tasks fill in only when the reply arrives, while ChangeSelected below marks the day in
        // the strip right away.
        _.Endpoints.SendAndRespond<EventSeasonalMainDayDTO>(BRARIMEX.MessageType.GET_SEASONAL_FISH_EVENT_DAY, new object[] { eventInHub.id, eventInHub.days[dayId - 1].id }, false, msg =>
        {
            UpdateTasks(msg.quest.tasks.ToArray(), dayId);
        });

        DaysPanel.GetComponentFromInstance<DaysPanel>().ChangeSelected(dayId);
    }

    public void UpdateTasks(QuestTaskDTO[] tasks, int selectedDayId = -1)
    {
        // Stored before the scroll is refilled so the promo button follows the last day whose
        // tasks were shown.
        LastSelectedDayId = selectedDayId;
        // One EventQuestsTaskSlot per task, each filled from tasks at its index.
        QuestElements.PopulateScroll<EventQuestsTaskSlot>((int index, WindowElement slot) =>
        {
            (slot as EventQuestsTaskSlot).Init(tasks[index]);
        }, tasks.Length);

        // Only zero or negative ids, such as the default -1, are forwarded to the days panel.
        if (selectedDayId <= 0)
        {
            DaysPanel.GetComponentFromInstance<DaysPanel>().ChangeSelected(selectedDayId);
        }
    }
}
