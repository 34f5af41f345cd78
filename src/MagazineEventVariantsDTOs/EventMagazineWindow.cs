/*
 * Drives the magazine event window. Init stores the event DTO, picks the active day and fills the
 * top bar, progress panel, points, rewards and day tabs. Choosing a day, regaining focus or an
 * entry's action calls RefreshDay, which clears the day controller and requests that day. The
 * controller then builds rows by variant and raises onUpdatePoints, which the window uses to
 * replace its points and redraw the progress. A per-second handler updates the end countdown and
 * reloads the whole event once the selected day has ended.
 */
using JS;
using System;
using System.Collections.Generic;
using System.Linq;
using BRARIMEX;
using BRARIMEX.Exceptions;
using UnityEngine;
using UnityEngine.UI;

public class EventMagazineWindow : WindowComponent
{
    /// <summary>
    /// filled and used by the designers
    /// </summary>

    [Header("top panel")]
    public RectTransform realProgress;
    public Text endInText;
    public Text endInTimeText;
    public Text previousLevelText;
    public Text nextLevelText;
    public Text progressText;
    public Button podiumButton;
    public Button badgeButton;
    public Button infoButton;
    public Image backgroundImage;

    [Header("points")]
    public RectTransform rewardsContainer;
    public Text currentPointsText;
    public Text currentPointsValue;
    public Text nextPointsText;
    public Text nextPointsValue;

    [Header("other")]
    public InjectPrefab daysIP;

    /// <summary>
    /// Taken from the injected days prefab at the start of Init and used by InitDays and
    /// onDaysClick.
    /// </summary>
    private DaysPanel days;

    public MagazineEventDayController dayController;

    /// <summary>
    /// Event data; its points are replaced whenever the day controller reports new ones.
    /// </summary>
    MagazineEventDTO dto;
    /// <summary>
    /// Index into dto.days of the selected day, or -1 when no day is active; the day tabs are given
    /// currentDay + 1.
    /// </summary>
    int currentDay;

    List<GameObject> itemObjects = new List<GameObject>();

    internal void Init(MagazineEventDTO msg)
    {
        days = daysIP.GetComponentFromInstance<DaysPanel>();

        dto = msg;
        // FirstOrDefault yields null when no day is Active, and IndexOf then returns -1.
        var todayDayIndex = System.Array.IndexOf(dto.days, dto.days.FirstOrDefault(d => d._Status == DayDTO.Status.Active));
        currentDay = todayDayIndex == -1 ? -1 : todayDayIndex;


        // InitDays ends by calling RefreshDay, so the first day request is sent before the
        // handlers below are subscribed.
        InitTopBar();
        InitTopPanel();
        InitPoints();
        InitRewards();
        InitDays();


        // Each loaded day passes its points through onUpdatePoints, so the points labels and
        // progress bar follow the selected day.
        dayController.onUpdatePoints += ReinitPoints;
        dayController.onUpdatePoints += ReinitTopPanel;
        // Removed again in OnDestroy, or in UpdateTimers when the selected day has ended.
        _.Timer.onEachSecond += UpdateTimers;
    }

    /// <summary>
    /// Adds one RewardInfoSlot for each showable of the next threshold's reward, using the prefab
    /// the windows manager holds for that type.
    /// </summary>
    void InitRewards()
    {
        var reward = dto.points.next.reward;
        var prefab = _.WindowsManager.GetPrefab<RewardInfoSlot>();
        foreach (Showable showable in reward.GetShowables())
        {
            var shopItemIdAmount = showable as ShopItemIdAmount;
            if (shopItemIdAmount != null)
            {
                shopItemIdAmount.id = shopItemIdAmount.id;
            }

            Instantiate(prefab, rewardsContainer).GetComponent<RewardInfoSlot>().Init(showable);
        }
    }

    /// <summary>
    /// Destroys the children from the last index down, then rebuilds them from dto.points.
    /// </summary>
    void ReinitRewards()
    {
        int count = rewardsContainer.childCount;
        for (int i = count - 1; i >= 0; i--)
        {
            Destroy(rewardsContainer.GetChild(i).gameObject);
        }
        InitRewards();
    }

    void InitDays()
    {
        // With no active day this passes 0 as the selected tab, and RefreshDay then returns
        // without a request.
        days.Init(dto.id, dto.days, currentDay + 1, true, true, true, true);
        days.ChangeSelected(currentDay + 1);

        RefreshDay();
    }

    void InitPoints()
    {
        currentPointsText.text = GetLockit("fls.donate.event.threshold.yours");
        nextPointsText.text = GetLockit("fls.donate.event.threshold.next");
        ReinitPoints();
    }

    /// <summary>
    /// When points are given they replace dto.points first; InitPoints calls it with none. The
    /// custom pattern groups the digits in threes with spaces, e.g. 1234567 shows as 1 234 567.
    /// </summary>
    void ReinitPoints(DonateEventDTO.PointsContainer points = null)
    {
        if (points != null)
        {
            dto.points = points;
        }
        currentPointsValue.text = dto.points.yours.value.ToString("### ### ### ### ### ##0") + " " + GetLockit("fls.donate.event.tab.points");
        // At the last threshold (IsMax) the limit text replaces the next value.
        nextPointsValue.text = dto.IsMax ? GetLockit("fls.donate.event.threshold.shortLimit") : dto.points.next.value.ToString("### ### ### ### ### ##0") + " " + GetLockit("fls.donate.event.tab.points");
    }

    /// <summary>
    /// Listeners are added each time this runs, so it is called once, from Init.
    /// </summary>
    void InitTopPanel()
    {
        ReinitTopPanel();
        _.TextureManager.SetTexture(backgroundImage, dto.background);

        // The podium button requests the event rank and opens the ranking window with the
        // response.
        podiumButton.onClick.AddListener(() => _.Endpoints.SendAndRespond<MagazineEventRankDTO>(MessageType.GET_MAGAZINE_EVENT_RANK, new object[] { dto.id }, true, msg =>
        {
            _.WindowsManager.OpenWindow<EventRanking>(false).Init(dto.name, msg, dto);
        }));

        badgeButton.onClick.AddListener(() =>
        {
            // Opens the storage item list of a fixed shop subcategory with knowledge lower fields.
            var shopCategory = _.Model.ShopModel.GetShopSubCatById("mc8sc1");
            _.GetSystem<ShopSystem>().openStorageItemList(shopCategory, ShopSystem.LowerFieldsType.KNOWLEDGE);
        });

        // Each <br> in the description becomes a newline for the message window.
        infoButton.onClick.AddListener(() => _.WindowsManager.OpenWindow<MessageWindow>(false).Init(dto.description.Replace("<br>", "\n"), null, false));
    }

    /// <summary>
    /// Also subscribed to onUpdatePoints; it refreshes the timers first, then the progress.
    /// </summary>
    void ReinitTopPanel(DonateEventDTO.PointsContainer points = null)
    {
        UpdateTimers();

        if (points != null)
        {
            dto.points = points;
        }
        // Share of the way from the current threshold to the next, e.g. current 100, next 200 and
        // yours 150 give 0.5, so the bar's anchorMax.x is 0.5 and the text reads 50%; both are
        // capped at 1 and 100%.
        var progressValue = (dto.points.yours.value - dto.points.current.value) / (float)(dto.points.next.value - dto.points.current.value);
        realProgress.anchorMax = new Vector2(Mathf.Min(progressValue, 1), 1);
        progressText.text = Mathf.Min(Mathf.FloorToInt(progressValue * 100f), 100).ToString() + "%";
        // Threshold ids serve as the level numbers on either side of the bar.
        previousLevelText.text = dto.points.current.id.ToString();
        nextLevelText.text = dto.points.next.id.ToString();
    }

    void InitTopBar()
    {
        // The top panel prefab's FullscreenWindow gets the event name and this window.
        GetElementByName<InjectPrefab>("TopPanel").GetComponentFromInstance<FullscreenWindow>().Init(dto.name, this, true);
    }

    /// <summary>
    /// Called from the day tabs with a day id; First throws InvalidOperationException when no day
    /// in dto.days has that id.
    /// </summary>
    internal void onDaysClick(int eventId, string stringDayId)
    {
        currentDay = System.Array.IndexOf(dto.days, dto.days.First(d => d.id == stringDayId));
        days.ChangeSelected(currentDay + 1);

        RefreshDay();

    }

    /// <summary>
    /// Reloads the selected day whenever the window regains focus.
    /// </summary>
    public override void OnFocus()
    {
        RefreshDay();
    }

    /// <summary>
    /// Counter shared by all RefreshDay calls to tell the latest request apart.
    /// </summary>
    int currentRequestNumber = 1;

    /// <summary>
    /// Indexes dto.days[currentDay] directly, so with no selected day (-1) nothing is requested.
    /// </summary>
    public void RefreshDay()
    {
        if (currentDay < 0)
        {
            return;
        }
        // Each call takes a new number and a response is applied only if no later call has
        // happened, e.g. with calls 2 and 3 both pending, the answer to 2 is dropped.
        ++currentRequestNumber;
        var requestNumber = currentRequestNumber;
        // Clear removes the old rows and shows the loading indicator until dayController.Init
        // hides it.
        dayController.Clear();
        _.Endpoints.Send<Data>(MessageType.GET_MAGAZINE_EVENT_DAY, new object[] { dto.id, dto.days[currentDay].id }, false, null, day =>
        {
            if (currentRequestNumber == requestNumber)
            {
                dayController.Init(day);
            }
        }, false);
    }

    private void UpdateTimers()
    {
        // A negative end on the selected day means it is over: the timer is dropped first so the
        // reload is requested only once, then the event's window opened again replaces this one.
        if (currentDay >= 0 && dto.days[currentDay].end < 0)
        {
            _.Timer.onEachSecond -= UpdateTimers;
            _.Endpoints.SendAndRespond<MagazineEventDTO>(MessageType.GET_MAGAZINE_EVENT, new object[] { dto.id }, true, magazine => {
                _.WindowsManager.OpenWindow<EventMagazineWindow>(false).Init(magazine);
                _.WindowsManager.CloseWindow(this, false);
            });
        }
        else
        {
            endInText.text = GetLockit("fls.fish.event.hub.end");

            // Remaining seconds compare endTime with Unity's unscaled seconds since startup, e.g.
            // endTime 5000 at 4000.7 s gives 1000.
            int endInValue = dto.endTime - (int)Time.unscaledTime;
            // At or past the end the display shows 0, CloseAllAbove<MainScreenWindow> is called
            // and an event-unavailable message opens.
            if (endInValue <= 0)
            {
                endInValue = 0;
                _.WindowsManager.CloseAllAbove<MainScreenWindow>();
                _.WindowsManager.OpenWindow<MessageSmallWindow>(false).Init(GetLockit("dto.exception.event_unavailable"));
            }
            endInTimeText.text = " " + Utils.GetDayTime(endInValue);
        }
    }

    /// <summary>
    /// Unsubscribes the per-second handler so it is not called on a destroyed window.
    /// </summary>
    void OnDestroy()
    {
        _.Timer.onEachSecond -= UpdateTimers;
    }
}

/// <summary>
/// Event data for the window; points is overwritten by each loaded day.
/// </summary>
public class MagazineEventDTO : EventInHubDTO
{
    public string description;
    public DonateEventDTO.PointsContainer points;

    public string underlay;

    /// <summary>
    /// Compares the player's threshold with the next one by id; when true the next value is
    /// replaced by the limit text.
    /// </summary>
    public bool IsMax
    {
        get
        {
            return points.yours.id == points.next.id;
        }
    }
}

public class MagazineEventDayDTO
{
    public int id;
    public string cid;
    /// <summary>
    /// Write-only; setting the type string fills Variant through VariantFromString, which throws
    /// for unknown strings.
    /// </summary>
    public string type
    {
        set
        {
            Variant = VariantFromString(value);
        }
    }
    public MagazineEventVariant Variant;
    public DonateEventDTO.PointsContainer points;

    private static Dictionary<string, int> vc;

    /// <summary>
    /// Maps the eight type strings to variants, each _any string to its Any variant; any other
    /// value, null included, throws.
    /// </summary>
    public static MagazineEventVariant VariantFromString(string value)
    {
        switch (value)
        {
            case "trainings": return MagazineEventVariant.Trainings;
            case "trainings_any": return MagazineEventVariant.AnyTrainings;
            case "magazines": return MagazineEventVariant.Magazines;
            case "magazines_any": return MagazineEventVariant.AnyMagazines;
            case "tokens_gather": return MagazineEventVariant.TokensGather;
            case "tokens_gather_any": return MagazineEventVariant.AnyTokensGather;
            case "tokens_spend": return MagazineEventVariant.TokensSpend;
            case "tokens_spend_any": return MagazineEventVariant.AnyTokensSpend;
            default: throw new Exception();
        }
    }
}

public class MagazineEventRankDTO : RankDTO
{
}

/// <summary>
/// Builds the rows of one loaded day and reports its points. Clear runs before each request and
/// removes the previous rows; Init then hides the loading indicator and adds the new ones.
/// </summary>
public class MagazineEventDayController : MonoBehaviour
{
    public EventMagazineWindow magazineWindow;

    public Text infoRibbon;
    public VerticalLayoutGroup layout;

    public GameObject loadingIndicator;

    public RectTransform container;

    public GameObject closedPrefab;
    public GameObject openedPrefab;
    public GameObject itemPrefab;
    public GameObject magazineBarPrefab;

    /// <summary>
    /// Every row created for the current day, all destroyed by Clear.
    /// </summary>
    List<GameObject> items = new List<GameObject>();

    /// <summary>
    /// Raised from Init with the day's points; the window subscribes ReinitPoints and
    /// ReinitTopPanel.
    /// </summary>
    public event Action<DonateEventDTO.PointsContainer> onUpdatePoints;

    MagazineEventDayDTO day;

    public void Init(Data dayData)
    {
        loadingIndicator.SetActive(false);

        // The raw type decides which DTO class the data is deserialized into.
        var variant = MagazineEventDayDTO.VariantFromString(dayData["type"].AsString());
        infoRibbon.text = GetInfo(variant);

        // Any variants get one closed summary; Trainings, TokensGather and TokensSpend get one
        // opened entry per item; Magazines gets a bar and then one item row per item.
        switch (variant)
        {
            case MagazineEventVariant.AnyTrainings:
            case MagazineEventVariant.AnyMagazines:
            case MagazineEventVariant.AnyTokensGather:
            case MagazineEventVariant.AnyTokensSpend:
                day = Serialization.Deserialize<MagazineEventVariantsDTOs.SingleItemVariant>(dayData);
                PutSingleItemVariant(day as MagazineEventVariantsDTOs.SingleItemVariant);
                break;
            case MagazineEventVariant.Trainings:
            case MagazineEventVariant.TokensGather:
            case MagazineEventVariant.TokensSpend:
                day = Serialization.Deserialize<MagazineEventVariantsDTOs.MultipleItemVariant>(dayData);
                PutFishItemVariant(day as MagazineEventVariantsDTOs.MultipleItemVariant);
                break;
            case MagazineEventVariant.Magazines:
                day = Serialization.Deserialize<MagazineEventVariantsDTOs.MultipleItemVariant>(dayData);
                PutItemVariant(day as MagazineEventVariantsDTOs.MultipleItemVariant);
                break;
        }
        if (onUpdatePoints != null && day != null)
        {
            onUpdatePoints(day.points);
        }
        // Rebuilds the layout at once so the row sizes are updated in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(layout.transform as RectTransform);
    }

    public void Clear()
    {
        foreach (var item in items)
        {
            Destroy(item);
        }
        items.Clear();
        loadingIndicator.SetActive(true);
    }

    /// <summary>
    /// Titles keep only the text before the first '{', e.g. "Opened: {0}" becomes "Opened: ". The
    /// first updater shows value with the points unit and the second shows total, matched to the
    /// titles by index.
    /// </summary>
    void PutSingleItemVariant(MagazineEventVariantsDTOs.SingleItemVariant day)
    {
        var item = Instantiate(closedPrefab, container);
        items.Add(item);
        string[] titles = null;
        Action<Text>[] updaters = null;
        switch (day.Variant)
        {
            case MagazineEventVariant.AnyTrainings:
                titles = new[] { OftenUsedLockits.GetLockit("fls.fish.magazine.magazines.value").Split('{')[0],
                        OftenUsedLockits.GetLockit("fls.fish.magazine.variants.trenings").Split('{')[0] };
                break;
            case MagazineEventVariant.AnyMagazines:
                titles = new[] { OftenUsedLockits.GetLockit("fls.fish.magazine.magazines.value").Split('{')[0],
                        OftenUsedLockits.GetLockit("fls.fish.magazine.variants.opened").Split('{')[0] };
                break;
            case MagazineEventVariant.AnyTokensGather:
                titles = new[] {
                    OftenUsedLockits.GetLockit("fls.fish.magazine.magazines.value").Split('{')[0],
                    OftenUsedLockits.GetLockit("fls.fish.magazine.any.tokens.gather.total").Split('{')[0]};
                break;
            case MagazineEventVariant.AnyTokensSpend:
                titles = new[] {
                    OftenUsedLockits.GetLockit("fls.fish.magazine.magazines.value").Split('{')[0],
                    OftenUsedLockits.GetLockit("fls.fish.magazine.variants.used").Split('{')[0]};
                break;
            default:
                throw new Exception("Magazine Event: bad init");
        }
        updaters = new Action<Text>[] {
            t=>t.text = day.value + " " + OftenUsedLockits.GetLockit("pkt"),
            t=>t.text = day.total.ToString() };
        item.GetComponent<MagazineEventClosedContainer>().Init(day.Variant, titles, updaters);
    }

    /// <summary>
    /// Each entry gets the window's RefreshDay as onRefresh, so its actions reload the day.
    /// </summary>
    void PutFishItemVariant(MagazineEventVariantsDTOs.MultipleItemVariant day)
    {
        for (int i = 0; i < day.items.Length; i++)
        {
            var itemDTO = day.items[i];
            var item = Instantiate(openedPrefab, container);
            items.Add(item);
            item.GetComponent<MagazineEventOpenedContainer>().Init(day.Variant, itemDTO, magazineWindow.RefreshDay);
        }
    }

    void PutItemVariant(MagazineEventVariantsDTOs.MultipleItemVariant day)
    {
        // The bar is tracked in items too so Clear removes it.
        items.Add(Instantiate(magazineBarPrefab, container));
        for (int i = 0; i < day.items.Length; i++)
        {
            var itemDTO = day.items[i];
            var item = Instantiate(itemPrefab, container);
            items.Add(item);
            item.GetComponent<MagazineEventItemContainer>().Init(itemDTO);
        }
    }

    /// <summary>
    /// Header text for the info ribbon; each variant has its own lockit key.
    /// </summary>
    string GetInfo(MagazineEventVariant variant)
    {
        switch (variant)
        {
            case MagazineEventVariant.Magazines: return OftenUsedLockits.GetLockit("fls.fish.magazine.magazines.header");
            case MagazineEventVariant.AnyMagazines: return OftenUsedLockits.GetLockit("fls.fish.magazine.any.magazines.header");
            case MagazineEventVariant.TokensGather: return OftenUsedLockits.GetLockit("fls.fish.magazine.tokens.gather.header");
            case MagazineEventVariant.AnyTokensGather: return OftenUsedLockits.GetLockit("fls.fish.magazine.any.tokens.gather.header");
            case MagazineEventVariant.TokensSpend: return OftenUsedLockits.GetLockit("fls.fish.magazine.tokens.spend.header");
            case MagazineEventVariant.AnyTokensSpend: return OftenUsedLockits.GetLockit("fls.fish.magazine.any.tokens.spend.header");
            case MagazineEventVariant.Trainings: return OftenUsedLockits.GetLockit("fls.fish.magazine.trainings.header");
            case MagazineEventVariant.AnyTrainings: return OftenUsedLockits.GetLockit("fls.fish.magazine.any.trainings.header");
            default: throw new Exception("No variant!");
        }
    }
}

namespace MagazineEventVariantsDTOs
{
    /// <summary>
    /// Day shown as one summary: value and total fill the two properties of the closed container.
    /// </summary>
    public class SingleItemVariant : MagazineEventDayDTO
    {
        public int total;
        public int value;
    }

    public class MultipleItemVariant : MagazineEventDayDTO
    {
        public Item[] items;
    }

    /// <summary>
    /// One row or entry: id serves as both the shop item id and the fish id, points and total are
    /// displayed, and training drives the button states.
    /// </summary>
    public class Item
    {
        public int id;
        public int points;
        public int total;
        public TrainingDTO training;
    }

    /// <summary>
    /// training is null unless a training runs; with no training, a present training_set means one
    /// can be started and an absent one means exchange mode.
    /// </summary>
    public class TrainingDTO
    {
        public int fish_id;
        public int tokens;

        public TrainingSetDTO training_set;
        public TrainingSetDTO training_set_current;

        public Training training;

        public ExchangeDTO exchange;
    }

    /// <summary>
    /// duration starts the entry's timer; skip holds the currency and value shown on the skip
    /// button.
    /// </summary>
    public class Training
    {
        public int duration;
        public int time;

        public SkipTrainingDTO skip;
    }
}
