/*
 * Builds the album event window. Init fills the background, the description, the top bar
 * (time-left and score texts plus three buttons) and the days panel, then picks a starting day and
 * passes it to onDaysClick. onDaysClick requests that day from the server and lays out its fish
 * two per row, cloned from the pair and slot templates. The point totals are then set by the
 * static UpdateTasks of EventAlbumMainView, not by this class's own UpdateTasks. LastSelectedDayId
 * links the day loader to the tips button, and pairsOfFishes holds the rows so the next load can
 * destroy them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EventAlbumMainConnector : WindowComponent
{
    public InjectPrefab TopTextAndButton;
    public InjectPrefab DaysPanel;
    public GameObject fishContainer;
    public GameObject pair;
    public GameObject slot;
    /// <summary>
    /// Holds the 1-based position in EvInHub.days of the last day the server answered for. The
    /// Promo callback subtracts 1 from it to find that day's id.
    /// </summary>
    int LastSelectedDayId;
    EventAlbumMainDTO EvInHub;
    /// <summary>
    /// Holds the row objects built for the current day. Each slot clone is a child of one of these
    /// rows, so destroying the rows removes every fish.
    /// </summary>
    List<GameObject> pairsOfFishes = new List<GameObject>();
    public void Init(EventAlbumMainDTO eventInHub)
    {
        EvInHub = eventInHub;
        // EvInHub is assigned before this check, so for a null event it stays null while the
        // window closes.
        if (eventInHub == null)
        {
            @_.WindowsManager.CloseWindow(this, false);
            return;
        }
        GetElementByName<InjectPrefab>("bg", false).GetComponentFromInstance<FullscreenWindow>().Init(eventInHub.name, this, false);
        GetText("DescriptionText").text = @_.GetSystem<LockitSystem>().GetLockit("fls.album.day.info");
        // The first day until a day is shown; the tips button asks for the day shown. This throws
        // when days is empty.
        LastSelectedDayId = System.Array.IndexOf<DayDTO>(eventInHub.days, eventInHub.days[0]) + 1;
        // The texts are passed as delegates rather than strings, so each call reads eventInHub's
        // time and score again.
        new TopTextAndButtonView(TopTextAndButton.GetComponentFromInstance<TopTextAndButtonConnector>(), eventInHub.background, new System.Func<string>[]
        {
            delegate ()
            {
                int timeToEnd = eventInHub.GetTimeToEnd();
                // For example, 3700 seconds left gives Util.Timespan of 1h 1m 40s, shown in orange
                // after the end label. At zero or below, the timeout text replaces it.
                if (timeToEnd > 0)
                {
                    string arg = Util.Timespan(new System.TimeSpan(0, 0, timeToEnd));
                    return @_.GetSystem<LockitSystem>().GetLockit("fls.fish.event.hub.end") + " <color=orange>" + arg + "</color>";
                }
                return @_.GetSystem<LockitSystem>().GetLockit("str.questtimeout.name");
            },
            delegate ()
            {
                // howMuchToNext is clamped at 0. goal returns -1 once no threshold lies above the
                // score, so the clamp turns that into 0.
                return @_.GetSystem<LockitSystem>().GetLockit("fls.event.yourScore").Replace("{yourScore}", eventInHub.score.ToString()).Replace("{howMuchToNext}", System.Math.Max(eventInHub.goal - eventInHub.score, 0).ToString());
            }
        }, new Pair<ButtonIcon, System.Action>[]
        {
            new Pair<ButtonIcon, System.Action>(ButtonIcon.Promo, delegate ()
            {
                // The tips button fetches the selected day again and shows that day's recommended
                // list, not the event-level one.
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
                    // Every player's rank type is forced to Points before the ranking window
                    // opens, whatever the server sent.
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
        DaysPanel.GetComponentFromInstance<DaysPanel>().Init(eventInHub.id, eventInHub.days, -1, true, eventInHub.participating, true, true);
        // The loop picks the first day that is Active with end above 0. If no day matches, the
        // loop ends on the last day, so that day is loaded. For example, with days [Idle, Active
        // with end 0, Active with end 500], intDayId becomes 3.
        int intDayId = 0;
        string text = string.Empty;
        foreach (DayDTO dayDTO in eventInHub.days)
        {
            // IndexOf returns the first position holding the same object, so this is the loop
            // position plus 1 as long as each DayDTO is a distinct object.
            intDayId = System.Array.IndexOf<DayDTO>(eventInHub.days, dayDTO) + 1;
            text = dayDTO.id;
            if (dayDTO._Status == DayDTO.Status.Active && dayDTO.end > 0)
            {
                break;
            }
        }
        onDaysClick(eventInHub.id, text, intDayId);
    }
    /// <summary>
    /// The goal is the number of fish times the first fish's pointsLimit, which assumes all fish
    /// share one limit. An empty array throws at fishes[0]. For example, 4 fish earning 3, 5, 0 and
    /// 2 with limit 10 show a score of 10 and a goal of 40.
    /// </summary>
    public static void UpdateTasks(EventAlbumMainConnector connector, FishDTO[] fishes, int selectedDayId)
    {
        int points = fishes.Aggregate(0, (int a, FishDTO f) => f.pointsEarned + a);
        connector.GetText("PointsText").text = @_.GetSystem<LockitSystem>().GetLockit("fls.album.day.points").Replace("{score}", points.ToString()).Replace("{goal}", (fishes.Length * fishes[0].pointsLimit).ToString());
        connector.DaysPanel.GetComponentFromInstance<DaysPanel>().ChangeSelected(selectedDayId);
    }
    /// <summary>
    /// All work happens in the response callback, so LastSelectedDayId and the fish rows change
    /// only once the server answers.
    /// </summary>
    public void onDaysClick(int EventId, string DayId, int intDayId)
    {
        @_.Endpoints.SendAndRespond<DayDTO>(BRARIMEX.MessageType.GET_ALBUM_EVENT_DAY, new object[]
        {
            EventId,
            DayId
        }, true, delegate (DayDTO msg)
        {
            LastSelectedDayId = intDayId;
            foreach (GameObject gameObject in pairsOfFishes)
            {
                Object.Destroy(gameObject);
            }
            pairsOfFishes.Clear();
            FishDTO[] fish = msg.fish;
            GameObject row = null;
            // The templates are switched on only while cloning, so the clones start active. They
            // are then hidden again so they do not show as extra slots.
            pair.SetActive(true);
            slot.SetActive(true);
            for (int i = 0; i < fish.Length; i++)
            {
                // Even indices start a new row and fill that row's own "fishSlot". Odd indices add
                // a slot clone into the current row. For example, 5 fish give rows at 0, 2 and 4,
                // with fish 1 and 3 as the added slots, and the last row holds one fish.
                if (i % 2 == 0)
                {
                    row = Object.Instantiate<GameObject>(pair, fishContainer.transform);
                    SetFish(row.GetElementByName("fishSlot", true, false), fish[i]);
                    pairsOfFishes.Add(row);
                }
                else
                {
                    SetFish(Object.Instantiate<GameObject>(slot, row.transform), fish[i]);
                }
            }
            pair.SetActive(false);
            slot.SetActive(false);
            EventAlbumMainView.UpdateTasks(this, msg.fish, intDayId);
        });
    }
    void SetFish(GameObject slot, FishDTO fish)
    {
        Text elementByName = slot.GetElementByName<Text>("fishName");
        Image elementByName2 = slot.GetElementByName<Image>("fishPortrait");
        Text elementByName3 = slot.GetElementByName<Text>("pointsText");
        Button componentInChildren = slot.GetComponentInChildren<Button>();
        // The name and portrait come from the local fishery model, looked up by the fish id. The
        // DTO supplies only the points.
        ShopItemDTO fishItem = @_.Model.FisheryModel.GetFish(fish.id, true);
        elementByName.text = fishItem.name;
        @_.TextureManager.SetTexture(elementByName2, fishItem.big_img_url);
        elementByName3.text = fish.pointsEarned + " / " + fish.pointsLimit;
        // Runtime listeners are cleared first, so the button opens info only for this fish.
        componentInChildren.onClick.RemoveAllListeners();
        componentInChildren.onClick.AddListener(delegate ()
        {
            @_.GetSystem<FishInfoSystem>().ShowFishInfo(fishItem.id);
        });
    }
}
