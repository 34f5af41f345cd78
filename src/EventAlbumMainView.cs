/*
 * Marked obsolete, this class builds the same album window as EventAlbumMainConnector.Init, but on
 * a connector passed in rather than on itself. It keeps LastSelectedDayId and EvInHub in static
 * fields, so every instance shares them. Its static UpdateTasks is the one the connector's day
 * loader calls after laying out the fish. That call writes the shared LastSelectedDayId and moves
 * the days panel selection to the loaded day.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[Obsolete]
public class EventAlbumMainView
{
    /// <summary>
    /// Static, so the Promo callback reads whichever value the last UpdateTasks call wrote, from
    /// any window, at the moment of the click.
    /// </summary>
    static int LastSelectedDayId;
    static EventAlbumMainDTO EvInHub;
    internal EventAlbumMainView(EventAlbumMainConnector connector, EventAlbumMainDTO eventInHub)
    {
        EvInHub = eventInHub;
        if (eventInHub == null)
        {
            @_.WindowsManager.CloseWindow(connector, false);
            return;
        }
        connector.GetElementByName<InjectPrefab>("bg", false).GetComponentFromInstance<FullscreenWindow>().Init(eventInHub.name, connector, false);
        connector.GetText("DescriptionText").text = @_.GetSystem<LockitSystem>().GetLockit("fls.album.day.info");
        // Starts at 1, the first day. This line throws when days is empty.
        LastSelectedDayId = Array.IndexOf<DayDTO>(eventInHub.days, eventInHub.days[0]) + 1;
        new TopTextAndButtonView(connector.TopTextAndButton.GetComponentFromInstance<TopTextAndButtonConnector>(), eventInHub.background, new Func<string>[]
        {
            delegate ()
            {
                int timeToEnd = eventInHub.GetTimeToEnd();
                if (timeToEnd > 0)
                {
                    string arg = Util.Timespan(new TimeSpan(0, 0, timeToEnd));
                    return @_.GetSystem<LockitSystem>().GetLockit("fls.fish.event.hub.end") + " <color=orange>" + arg + "</color>";
                }
                return @_.GetSystem<LockitSystem>().GetLockit("str.questtimeout.name");
            },
            delegate ()
            {
                // When no threshold lies above the score, goal is -1, and the clamp shows 0 to the
                // next level.
                return @_.GetSystem<LockitSystem>().GetLockit("fls.event.yourScore").Replace("{yourScore}", eventInHub.score.ToString()).Replace("{howMuchToNext}", Math.Max(eventInHub.goal - eventInHub.score, 0).ToString());
            }
        }, new Pair<ButtonIcon, System.Action>[]
        {
            new Pair<ButtonIcon, System.Action>(ButtonIcon.Promo, delegate ()
            {
                // Reads the static LastSelectedDayId when clicked, not when this delegate was
                // built.
                @_.Endpoints.SendAndRespond<DayDTO>(BRARIMEX.MessageType.GET_ALBUM_EVENT_DAY, new object[]
                {
                    eventInHub.id,
                    eventInHub.days[LastSelectedDayId - 1].id
                }, true, delegate (DayDTO tmp)
                {
                    FullscreenWithContentConnector fullscreenWithContentConnector = @_.WindowsManager.OpenWindow<FullscreenWithContentConnector>(false);
                    new FullscreenWithContentView(fullscreenWithContentConnector, eventInHub.name, tmp.recommended);
                });
            }),
            new Pair<ButtonIcon, System.Action>(ButtonIcon.Podium, delegate ()
            {
                @_.Endpoints.SendAndRespond<SeasonalFishEventRankDTO>(BRARIMEX.MessageType.GET_ALBUM_EVENT_RANK, new object[]
                {
                    eventInHub.id
                }, true, delegate (SeasonalFishEventRankDTO rank)
                {
                    PersonDTO[] players = rank.players;
                    for (int i = 0; i < players.Length; i++)
                    {
                        players[i]._Type = PersonDTO.RankType.Points;
                    }
                    EventRanking eventRanking = @_.WindowsManager.OpenWindow<EventRanking>(false);
                    eventRanking.Init(eventInHub.name, rank, eventInHub);
                });
            }),
            new Pair<ButtonIcon, System.Action>(ButtonIcon.Badge, delegate ()
            {
                EventProgressWindow eventProgressWindow = @_.WindowsManager.OpenWindow<EventProgressWindow>(false);
                eventProgressWindow.Init(eventInHub.thresholds, eventInHub.score, eventInHub.name);
            })
        });
        connector.DaysPanel.GetComponentFromInstance<DaysPanel>().Init(eventInHub.id, eventInHub.days, -1, true, eventInHub.participating, true, true);
        int intDayId = 0;
        string text = string.Empty;
        // Uses the same selection as the connector: the first day that is Active with end above 0,
        // or else the last day.
        foreach (DayDTO dayDTO in eventInHub.days)
        {
            intDayId = Array.IndexOf<DayDTO>(eventInHub.days, dayDTO) + 1;
            text = dayDTO.id;
            if (dayDTO._Status == DayDTO.Status.Active && dayDTO.end > 0)
            {
                break;
            }
        }
        // Set before the request is sent. The connector's response handler later sets it again
        // through UpdateTasks with the same value.
        LastSelectedDayId = intDayId;
        connector.onDaysClick(eventInHub.id, text, intDayId);
    }

    public static void UpdateTasks(EventAlbumMainConnector connector, FishDTO[] fishes, int selectedDayId)
    {
        // Sums pointsEarned over all fish. The goal is the fish count times the first fish's
        // pointsLimit, so an empty array throws.
        int num = fishes.Aggregate(0, (int a, FishDTO f) => f.pointsEarned + a);
        connector.GetText("PointsText").text = @_.GetSystem<LockitSystem>().GetLockit("fls.album.day.points").Replace("{score}", num.ToString()).Replace("{goal}", (fishes.Length * fishes[0].pointsLimit).ToString());
        LastSelectedDayId = selectedDayId;
        connector.DaysPanel.GetComponentFromInstance<DaysPanel>().ChangeSelected(selectedDayId);
    }
}
