/*
 * Shows one lottery event: its top panel, day selector, prize pool, draw countdown and ticket
 * purchase. Init stores the event, builds the top and days panels, then asks the server for the
 * starting day. Each reply that carries a day (from a day click, a ticket purchase or the podium
 * button) replaces currentDay, and InitDay repaints from it. OnEachSec runs every second from
 * Start onward and returns until both dto and currentDay exist. It decides from the day's end and
 * the draw duration whether the draw is still open, and sets the countdown and the buy button to
 * match. The currency taken from the day's ticket purchase is shared by the reward display and the
 * purchase check.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using BRARIMEX;

public class LotteryEventWindow : WindowComponent
{
    public Text goldenRibbonText;
    public Text timeToLotteryLabelText;
    public Text timeToLotteryText;
    public Text numberOfWinnersText;
    public Text todayRewardText;
    public GameObject cashReward;
    public GameObject stuffReward;
    public Text cashRewardText;
    public Image cashIcon;
    public Transform rewardsContainer;
    public Text yourTicketsText;
    public Text buyTicketText;
    public Text howMuchYouCanBuyText;
    public Button buyTicketButton;
    public Image buyTicketCurrencyIcon;
    public GameObject rewardSlot;

    /// <summary>
    /// Set by Init; the day list and id in it drive every day request.
    /// </summary>
    private LotteryEventDTO dto;
    /// <summary>
    /// Replaced by each server reply for a day; null until the first one arrives.
    /// </summary>
    private LotteryEventDayDTO currentDay;
    /// <summary>
    /// A one-based position in dto.days, passed to the days panel to mark the selection.
    /// </summary>
    private int selectedDay;
    /// <summary>
    /// Slots created for item rewards. They are destroyed and the list cleared on every repaint.
    /// </summary>
    private List<GameObject> rewardSlots = new List<GameObject>();
    private string endedText;
    private UnityEngine.UI.Gradient grad;
    private Image[] buyButtonRenderers;
    /// <summary>
    /// True while the draw is still counting down. OnEachSec rewrites it every second, and the
    /// podium button reads it.
    /// </summary>
    private bool dayActive;
    private Currency currency;
    private DaysPanel days;

    private void Start()
    {
        // Subscribing here is safe before Init because OnEachSec returns until dto and currentDay
        // exist.
        @_.Timer.onEachSecond += OnEachSec;
    }

    private void OnDestroy()
    {
        @_.Timer.onEachSecond -= OnEachSec;
    }

    /// <summary>
    /// endedText, the button renderers and the gradient are cached before any day arrives, because
    /// OnEachSec uses them. InitDays must run before onDaysClick, since InitDay calls
    /// days.ChangeSelected.
    /// </summary>
    public void Init(LotteryEventDTO _dto)
    {
        dto = _dto;

        endedText = GetLockit("fls.event.lottery.content.draw_finished");
        buyButtonRenderers = buyTicketButton.GetComponentsInChildren<Image>();
        grad = timeToLotteryText.GetComponent<UnityEngine.UI.Gradient>();

        InitTopPanel();
        InitDays();

        buyTicketButton.onClick.AddListener(OnBuyClick);

        // dto.day may be null; onDaysClick then falls back to the first day.
        onDaysClick(dto.id, dto.day);
    }

    private void InitDay()
    {
        // The currency comes first because the reward display below and OnBuyClick both use it.
        currency = Currency.FromId(currentDay.tickets.purchase.currency);

        goldenRibbonText.text = GetLockit("fls.event.lottery.ribbon");
        timeToLotteryLabelText.text = GetLockit("fls.event.lottery.content.draw");
        numberOfWinnersText.text = GetLockit("fls.event.lottery.content.winners_limit").Replace("{value}", currentDay.winners.limit.ToString());
        todayRewardText.text = GetLockit("fls.event.lottery.content.pool");

        yourTicketsText.text = GetLockit("fls.event.lottery.content.tickets") + " " + currentDay.tickets.current;
        buyTicketText.text = GetLockit("fls.event.lottery.content.buy_ticket") + " " + currentDay.tickets.purchase.price;
        // For example, a limit of 5 with 2 tickets held shows 3 left.
        howMuchYouCanBuyText.text = GetLockit("fls.event.lottery.content.tickets_left").Replace("{value}", (currentDay.tickets.limit - currentDay.tickets.current).ToString());
        buyTicketCurrencyIcon.sprite = currency.GetSprite();

        InitReward();

        // First throws if no day in dto.days has the container id. OnEachSec, called two lines
        // below, overwrites this value straight away.
        dayActive = dto.days.First(d => d.id == currentDay.container_id).end <= 0;

        OnEachSec();
        days.ChangeSelected(selectedDay);
    }

    /// <summary>
    /// Clears the previous slots, then shows either a cash amount or item slots. An empty item list
    /// shows the pool's amount in the ticket currency; otherwise one slot is created for each
    /// showable reward.
    /// </summary>
    private void InitReward()
    {
        foreach (var go in rewardSlots)
        {
            Destroy(go);
        }
        rewardSlots.Clear();

        var pool = currentDay.pool;
        var normalCurrency = pool.items.Length == 0;
        cashReward.SetActive(normalCurrency);
        stuffReward.SetActive(!normalCurrency);
        if (normalCurrency)
        {
            cashRewardText.text = currentDay.pool.Currencies.Get(currency).ToString();
            cashIcon.sprite = currency.GetSprite();
        }
        else
        {
            var all = pool.GetShowables();

            foreach (var showable in all)
            {
                var go = Instantiate(rewardSlot, rewardsContainer);
                rewardSlots.Add(go);
                go.GetComponent<RewardInfoSlot>().Init(showable);
            }
        }
    }

    /// <summary>
    /// The draw counts as open only while the day's end is above 0 and the draw duration is above
    /// 0. The countdown is built from the largest unit down. For example, 3725 seconds gives hour
    /// 1, min 2 and seconds 5, so it shows hours, minutes and seconds. 59 seconds shows seconds
    /// only, and 3600 shows 1 hour, 0 minutes and 0 seconds.
    /// </summary>
    private void OnEachSec()
    {
        if (dto == null)
            return;

        if (currentDay == null)
            return;

        var enabled = dto.days.First(d => d.id == currentDay.container_id).end > 0 && currentDay.draw.duration > 0;
        // This line stores the result in dayActive and tests it at the same time.
        if (dayActive = enabled)
        {
            int sec = currentDay.draw.duration;
            var hour = sec / 3600;
            var min = (sec / 60) % 60;
            var seconds = sec % 60;
            var timeStr = seconds + GetLockit("secondUnit");
            if (min > 0 || hour > 0)
                timeStr = min + GetLockit("minuteUnit") + " " + timeStr;
            if (hour > 0)
                timeStr = hour + GetLockit("hourUnit") + " " + timeStr;

            timeToLotteryText.text = timeStr;
            timeToLotteryText.color = Color.white;
            grad.enabled = true;

            // Buying stays possible only while current is below limit. A null material restores
            // the default look, and the grayscale material marks the button as off.
            var activeBuyButton = currentDay.tickets.current < currentDay.tickets.limit;
            buyTicketButton.interactable = activeBuyButton;
            foreach (var button in buyButtonRenderers)
                button.material = activeBuyButton ? null : @_.GetSystem<GraphicsSystem>().Grayscale;
        }
        else
        {
            timeToLotteryText.text = endedText;
            timeToLotteryText.color = Color.red;
            grad.enabled = false;

            buyTicketButton.interactable = false;
            var gray = @_.GetSystem<GraphicsSystem>().Grayscale;
            foreach (var button in buyButtonRenderers)
                button.material = gray;
        }

        // The fitter and the parent row are laid out now, so the changed countdown width moves its
        // neighbours at once instead of waiting for the next layout pass.
        var fitter = timeToLotteryText.GetComponent<ContentSizeFitter>();
        fitter.SetLayoutHorizontal();

        var layoutGroup = timeToLotteryLabelText.GetComponentInParent<HorizontalLayoutGroup>();
        layoutGroup.CalculateLayoutInputHorizontal();
        layoutGroup.SetLayoutHorizontal();
    }

    private void InitDays()
    {
        // The days panel comes from the instance of the injected prefab named "days".
        days = GetElementByName<InjectPrefab>("days").GetComponentFromInstance<DaysPanel>();
        days.Init(dto.id, dto.days, -1, true, dto.participating, true, true);
    }

    private void InitTopPanel()
    {
        // Builds the fullscreen frame and the top panel. The top panel has two text providers
        // (time to end, info text) and two buttons (podium, info).
        var fsw = GetElementByName<InjectPrefab>("bg");
        fsw.GetComponentFromInstance<FullscreenWindow>().Init(dto.name, this);

        var top = GetElementByName<InjectPrefab>("topTextAndButtonPanel");
        var con = top.GetComponentFromInstance<TopTextAndButtonConnector>();
        new TopTextAndButtonView(con, dto.background, new System.Func<string>[] { () =>
        {
            // A positive time to end shows it in orange rich text; zero or less shows the timeout
            // text.
            int sec = dto.GetTimeToEnd();
            if (sec > 0)
            {
                string timeend = Util.Timespan(new System.TimeSpan(0, 0, sec));
                return @_.GetSystem<LockitSystem>().GetLockit("fls.fish.event.hub.end") + " " + "<color=orange>" + timeend + "</color>";
            }
            else
                return @_.GetSystem<LockitSystem>().GetLockit("str.questtimeout.name");
        },
        () =>
        {
            return @_.GetSystem<LockitSystem>().GetLockit("fls.event.lottery.topPanelInfo");
        }
        }, new Pair<ButtonIcon, System.Action>[] {
            new Pair<ButtonIcon, System.Action>(ButtonIcon.Podium, (System.Action)(() =>
            {
                // Winners are fetched only once the draw is no longer active. While it runs, the
                // player gets the empty-winners message instead.
                if (!dayActive)
                {
                    _.Endpoints.Send<LotteryEventDayDTO>(
                        MessageType.GET_LOTTERY_EVENT_DAY,
                        new object[] { dto.id, currentDay.container_id },
                        onFinished: (msg) =>
                        {
                            currentDay = msg;
                            InitDay();
                            // Profiles are requested by the winners' portal ids. Each avatar then
                            // gets the profile whose id matches, or null when none matches.
                            var playerIds = currentDay.winners.list.Select(p => p.portalId).ToList();
                            _.GetSystem<LoginSystem>().GetProfiles(playerIds).then(tmp =>
                            {
                                // An empty profile result leaves the avatars unchanged, and the
                                // ranking still opens.
                                if (tmp.Count > 0)
                                {
                                    foreach (var avatar in currentDay.winners.list)
                                        avatar.social = tmp.FirstOrDefault(s => s.id == avatar.portalId);
                                }
                                _.WindowsManager.OpenWindow<LotteryEventRanking>(addToQueue:false).Init(dto.name, GetLockit("fls.event.lottery.winners.title"), currentDay.winners.list, currency);
                            });
                        }
                    );
                }
                else
                    _.WindowsManager.OpenWindow<MessageSmallWindow>(addToQueue: false).Init(GetLockit("fls.event.lottery.winners.empty"));
            })), new Pair<ButtonIcon, System.Action>(ButtonIcon.Info, (System.Action)(() =>
            {
                _.WindowsManager.OpenWindow<MessageWindow>(addToQueue: false).Init(GetLockit("fls.event.lottery.info.message"));
            }))
        });
    }

    /// <summary>
    /// Switches to the given day. A null day id means the first day, which throws if dto.days is
    /// empty. A day whose begin is above 0 has not started yet, so the click is ignored and nothing
    /// is sent. Otherwise the server reply becomes currentDay and is painted.
    /// </summary>
    public void onDaysClick(int EventId, string StringDayId)
    {
        if (StringDayId == null)
            StringDayId = dto.days[0].id;

        var day = dto.days.First(d => d.id == StringDayId);
        if (day.begin > 0)
            return;

        // A zero-based index plus one. For example, the third day, at index 2, gives 3.
        selectedDay = System.Array.IndexOf(dto.days, dto.days.First(d => d.id == StringDayId)) + 1;

        _.Endpoints.Send<LotteryEventDayDTO>(
            BRARIMEX.MessageType.GET_LOTTERY_EVENT_DAY,
            new object[] { EventId, StringDayId },
            onFinished: (msg) =>
            {
                currentDay = msg;
                InitDay();
            }
        );
    }

    /// <summary>
    /// A local balance check stops the purchase early with a message. Otherwise the request buys
    /// one ticket in the day's purchase currency, and a non-null reply carries the updated day,
    /// which is then repainted.
    /// </summary>
    private void OnBuyClick()
    {
        if(@_.Model.Profile.Currencies.Get(currency) < currentDay.tickets.purchase.price)
        {
            @_.WindowsManager.OpenWindow<MessageSmallWindow>(addToQueue: false).Init(GetLockit("lotteryTooPoor"));
            return;
        }
        _.Endpoints.SendAndRespond<LotteryEventDayDTO>(
            BRARIMEX.MessageType.BUY_LOTTERY_EVENT_TICKET,
            new object[] { dto.id, currentDay.container_id, currentDay.tickets.purchase.currency, 1 },
            true,
            (msg) =>
            {
                if (msg != null)
                {
                    currentDay = msg;
                    InitDay();
                }
            }
        );
    }
}
