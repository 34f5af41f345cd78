/*
 * Main donation event window. Init finds the active day, fills the header, the point thresholds,
 * the next reward, the day tabs and that day's item slots. It then subscribes to the per-second
 * timer and to shop purchases; OnDestroy removes both handlers. Each day's items are fetched from
 * the server on demand and cached in dto.days, and setting an entry to null before ReinitAddItem
 * forces a refetch. A donation sends the item and count, applies the returned points and remaining
 * amount, and redraws every panel. When the shown day's end turns negative, the window reloads the
 * event and reopens itself.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class EventDonateWindow : WindowComponent
{
    [Header("top bar")]
    public Text windowTitle;
    public Button windowBackButton;
    public Button windowCloseButton;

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

	[Header("add item")]
	public InjectPrefab daysIP;
	private DaysPanel days;
	public Text addItemSeperator;
	public Text itemsTimer;
	public Transform itemsParent;
	public GameObject donateItemSlotPrefab;

	private DonateEventDTO dto;
	/// <summary>
	/// Index into both primaryInfo.days and dto.days for the day whose items are shown. It is -1
	/// when no day is active, and then no items are listed.
	/// </summary>
	private int currentDay;
	private List<GameObject> itemSlots = new List<GameObject>();
	private int lastAddCurrencyAskNumber = -1;

    public void Init(DonateEventDTO dto)
    {
	    days = daysIP.GetComponentFromInstance<DaysPanel>();
        this.dto = dto;
        // FirstOrDefault gives null when no day has Active status, which maps to -1.
        DayDTO active = dto.primaryInfo.days.FirstOrDefault(d => d._Status == DayDTO.Status.Active);
        if (active == null)
            currentDay = -1;
        else
            currentDay = Array.IndexOf(dto.primaryInfo.days, active);
        InitTopBar();
        InitTopPanel();
        InitPoints();
        InitRewards();
        InitDays();
        InitAddItem();
        UpdateTimers();
        // Both handlers are removed in OnDestroy and also before the reload in UpdateTimers.
        _.Timer.onEachSecond += UpdateTimers;
        ShopSystem.OnBuySuccessfull += ReactOnBuy;
    }

    private void InitRewards()
    {
        // Only the next threshold's reward is listed.
        EventRewardDTO reward = dto.primaryInfo.points.next.reward;
        GameObject slotPrefab = _.WindowsManager.GetPrefab<RewardInfoSlot>();
        foreach (Showable showable in reward.GetShowables())
        {
		    if (showable is ShopItemIdAmount)
		    {
			    var tmp = showable as ShopItemIdAmount;
			    tmp.id = tmp.id;
		    }

		    Instantiate(slotPrefab, rewardsContainer).GetComponent<RewardInfoSlot>().Init(showable);
        }
    }

    private void ReinitRewards()
    {
		int childCount = rewardsContainer.childCount;
        // Clears the reward slots back to front, then rebuilds them from the current next
        // threshold.
        for (int i = childCount - 1; i >= 0; i--)
        {
	        Destroy(rewardsContainer.GetChild(i).gameObject);
        }
        InitRewards();
    }

    private void InitDays()
    {
        // OneDay numbers each tab as its array index plus one, hence currentDay + 1. With
        // currentDay -1 this passes 0.
        days.Init(dto.primaryInfo.id, dto.primaryInfo.days, currentDay + 1, true, true, true, true);
        days.ChangeSelected(currentDay + 1);
    }

    private void InitAddItem()
    {
        addItemSeperator.text = GetLockit("fls.donate.event.items.header");
        ReinitAddItem();
    }

    private void ReinitAddItem()
    {
        ClearItems();
        // if last day end, current is not valid and we don't care in the -1 case
        if (currentDay < 0)
        {
            return;
        }
        // A cached day is shown at once. A null entry means the day was never fetched or was
        // cleared by RefreshItems.
        if (dto.days[currentDay] != null)
        {
            PutItems(dto.days[currentDay].items);
        }
        else
        {
            // The requested index is captured, so the reply is cached in its own slot even if the
            // player has switched days. The items are drawn only if that day is still selected.
            int choosenCurrentDay = currentDay;
            _.Endpoints.Send<DonateEventDayDTO>(BRARIMEX.MessageType.GET_DONATE_EVENT_DAY,
                new object[] { dto.primaryInfo.id, dto.primaryInfo.days[currentDay].id }, false, null, day =>
                {
                    dto.days[choosenCurrentDay] = day;
                    if (currentDay == choosenCurrentDay)
                    {
                        PutItems(dto.days[currentDay].items);
                    }
                });
        }
    }

    private void InitPoints()
    {
	    currentPointsText.text = GetLockit("fls.donate.event.threshold.yours");
	    nextPointsText.text = GetLockit("fls.donate.event.threshold.next");
	    ReinitPoints();
    }

    private void ReinitPoints()
    {
        // The spaces in the format split the digits into groups of three, and the final 0 makes a
        // zero value print as 0.
        currentPointsValue.text = dto.primaryInfo.points.yours.value.ToString("### ### ### ### ### ##0") + " " + GetLockit("fls.donate.event.tab.points");
        // At max level a limit text replaces the next threshold's value.
        nextPointsValue.text = dto.IsMax ? GetLockit("fls.donate.event.threshold.shortLimit") : dto.primaryInfo.points.next.value.ToString("### ### ### ### ### ##0") + " " + GetLockit("fls.donate.event.tab.points");
    }

    private void InitTopPanel()
    {
        ReinitTopPanel();
        UpdateTimers();
        _.TextureManager.SetTexture(backgroundImage, dto.primaryInfo.background);

        podiumButton.onClick.AddListener(() =>
            _.Endpoints.SendAndRespond<DonateRankingDTO>(BRARIMEX.MessageType.GET_DONATE_EVENT_RANK, new object[] { dto.primaryInfo.id },
                true, msg =>
			        {
				        _.WindowsManager.OpenWindow<EventRanking>().Init(dto.primaryInfo.name, msg, dto.primaryInfo);
			        }));

        badgeButton.onClick.AddListener(() =>
        {
            if (this.dto.IsMax)
            {
                _.WindowsManager.OpenWindow<MessageSmallWindow>().Init(GetLockit("fls.donate.event.threshold.limit"));
                return;
            }
            EventRewardDTO reward = dto.primaryInfo.points.next.reward;
            // The popup's goal is the points still missing, e.g. next 5000 minus yours 3200 gives
            // 1800. The goal is written onto the reward object held in the dto.
            reward.goal = (int)(dto.primaryInfo.points.next.value - dto.primaryInfo.points.yours.value);
            _.WindowsManager.OpenWindow<DonateEventRewardPopUp>().Init(dto.primaryInfo.points.next.id, reward);
        });

        infoButton.onClick.AddListener(() =>
        _.WindowsManager.OpenWindow<MessageWindow>().Init(GetLockit("fls.donate.event.info.message"), GetLockit("fls.events.rules.title"), false, null));
    }

    internal void onDaysClick(int eventId, string stringDayId)
    {
        // First throws if no day has this id. The index found also selects the dto.days entry.
        currentDay = Array.IndexOf(dto.primaryInfo.days, dto.primaryInfo.days.First(d => d.id == stringDayId));
        days.ChangeSelected(currentDay + 1);
        ReinitAddItem();
    }

    private void UpdateTimers()
    {
	    // A negative end on the shown day triggers a full reload. Both handlers are dropped first
	    // so the tick stops repeating. The window then reopens with fresh data and closes itself.
	    if (currentDay >= 0 && dto.primaryInfo.days[currentDay].end < 0)
	    {
		    _.Timer.onEachSecond -= UpdateTimers;
		    ShopSystem.OnBuySuccessfull -= ReactOnBuy;
		    _.Endpoints.SendAndRespond<DonateEventPrimaryDTO>(BRARIMEX.MessageType.GET_DONATE_EVENT, new object[] { dto.primaryInfo.id }, true, (DonateEventPrimaryDTO primary) =>
		    {
			    _.WindowsManager.OpenWindow<EventDonateWindow>().Init(new DonateEventDTO(primary));
			    _.WindowsManager.CloseWindow(this);
		    });
		    return;
	    }

        endInText.text = GetLockit("fls.fish.event.hub.end");
        // endTime is compared with unscaledTime, so it is an absolute deadline in seconds. At zero
        // or below, the countdown shows 0 and the player is sent back to the main screen with an
        // unavailable message.
        int time = dto.primaryInfo.endTime - (int)Time.unscaledTime;
        if (time <= 0)
        {
	        time = 0;
	        _.WindowsManager.CloseAllAbove<MainScreenWindow>();
	        _.WindowsManager.OpenWindow<MessageSmallWindow>().Init(GetLockit("dto.exception.event_unavailable"));
        }
        endInTimeText.text = " " + Utils.GetDayTime(time);
        int itemChangeTimer;
        if (currentDay < 0)
        {
	        // With no active day, the timer uses the first day with a positive begin. Its begin is
	        // used as is, without subtracting unscaledTime.
	        DayDTO day = dto.primaryInfo.days.FirstOrDefault(d => d.begin > 0);
	        itemChangeTimer = day == null ? 0 : day.begin;
        }
        else
        {
	        // A day not fetched yet shows 0. Otherwise the remaining time is changeItemsTime minus
	        // now, e.g. 312 - 250 = 62.
	        itemChangeTimer = dto.days[currentDay] == null ? 0 : dto.days[currentDay].changeItemsTime - (int)Time.unscaledTime;
        }

        // Once the item change time has passed, the cached day is dropped and fetched again. While
        // that fetch is pending the entry is null, so the timer reads 0.
        if (itemChangeTimer < 0)
        {
	        itemChangeTimer = 0;
	        RefreshItems();
        }
        itemsTimer.text = GetLockit("fls.donate.event.items.time").Replace("{time}", "<color=#008000ff>" + Utils.GetTimeTwoElementsWithWords(itemChangeTimer) + "</color>");
    }

    private void ReinitTopPanel()
    {
        // Progress is the fraction between the current and next thresholds. For example, current
        // 1000, next 5000 and yours 3200 gives 2200 / 4000 = 0.55, shown as 55%. The bar and the
        // percent are capped at 1 and 100.
        float p = (float)(dto.primaryInfo.points.yours.value - dto.primaryInfo.points.current.value) / (float)(dto.primaryInfo.points.next.value - dto.primaryInfo.points.current.value);
        realProgress.anchorMax = new Vector2(Mathf.Min(p, 1f), 1f);
        progressText.text = Mathf.Min(Mathf.FloorToInt(p * 100f), 100) + "%";
        previousLevelText.text = dto.primaryInfo.points.current.id.ToString();
        nextLevelText.text = dto.primaryInfo.points.next.id.ToString();
    }

    private void InitTopBar()
    {
        windowTitle.text = dto.primaryInfo.name;
        windowBackButton.onClick.AddListener(delegate
            {
                _.WindowsManager.CloseWindow(this);
            }
        );
        windowCloseButton.onClick.AddListener(delegate
            {
                _.WindowsManager.CloseAllAbove<MainScreenWindow>();
            }
        );
    }

    private void PutItems(ItemToDonate[] items)
    {
	    ClearItems();
        foreach (ItemToDonate itemToDonate in items)
	    {
            GameObject itemSlot = Instantiate(donateItemSlotPrefab, itemsParent);
            itemSlots.Add(itemSlot);
            DonateItemSlot slotComponent = itemSlot.GetComponent<DonateItemSlot>();
            slotComponent.Init(itemToDonate);
            // Removing before adding keeps a single handler per slot.
            slotComponent.onButton -= OpenDonteItemSplash;
            slotComponent.onButton += OpenDonteItemSplash;
        }

        StartCoroutine(FixContentSizeFitter());
    }

    /// <summary>
    /// Fix problem with alignment of items under the tap list:
    /// disable ContentSizeFitter for one frame
    /// and enable it after
    /// </summary>
    IEnumerator FixContentSizeFitter()
    {
	    // If the parent or its ContentSizeFitter is missing, these calls throw. The exception is
	    // swallowed, so the coroutine still yields and finishes.
	    try
	    {
		    itemsParent.parent.GetComponent<ContentSizeFitter>().enabled = false;
	    }
	    catch (Exception) {}
	    yield return null;
	    try
	    {
		    itemsParent.parent.GetComponent<ContentSizeFitter>().enabled = true;
	    }
	    catch (Exception) {}
    }

    private void ClearItems()
    {
        foreach (GameObject go in itemSlots)
        {
	        Destroy(go);
        }
        itemSlots.Clear();
    }

    public void OpenDonteItemSplash(ShopItemDTO item, ItemToDonate donation)
    {
	    // Nothing opens when none of the item is left to donate.
	    if (donation.amount > 0)
		    _.WindowsManager.OpenWindow<DonateItemsWindow>().Init(item, donation, DonateItem);
    }

    private void DonateItem(ItemToDonate donation, int amount)
    {
	    // The reply replaces all point thresholds. It also writes the returned remaining amount
	    // into the cached item with the same id.
	    _.Endpoints.SendAndRespond<DonateEventDTO.AfterDonateItemDTO>(BRARIMEX.MessageType.DONATE_ITEM, new object[] { dto.primaryInfo.id, dto.primaryInfo.days[currentDay].id, donation.id, amount }, true, (DonateEventDTO.AfterDonateItemDTO msg) =>
        {
            dto.primaryInfo.points = msg.points;
            ItemToDonate item = dto.days[currentDay].items.First(i => i.id == msg.item.id);
            item.amount = msg.item.amount;

            ReinitTopPanel();
            ReinitPoints();
            ReinitAddItem();
            ReinitRewards();
        });
    }

    private void ReactOnBuy(BuyButtonComponent btn)
    {
        // Only a purchase of an item listed for the shown, loaded day triggers a refetch. Shop ids
        // are compared as strings.
        if (currentDay < 0 || dto.days[currentDay] == null)
            return;
        string itemId = btn.ItemComponent.ItemDTO.id.ToString();
        ItemToDonate item = dto.days[currentDay].items.FirstOrDefault(i => i.id == itemId);
        if (item != null)
        {
            RefreshItems();
        }
    }

	private void RefreshItems()
	{
        // Clearing the cached day makes ReinitAddItem fetch it again.
        if (currentDay >= 0)
            dto.days[currentDay] = null;
		ReinitAddItem();
    }

    private void OnDestroy()
    {
        _.Timer.onEachSecond -= UpdateTimers;
        ShopSystem.OnBuySuccessfull -= ReactOnBuy;
    }

    private void OnEnable()
    {
	    // The shop's ask-if-use-after-buy flag is off while this window is enabled, and it is set
	    // back on when the window is disabled.
	    _.GetSystem<ShopSystem>().askIfUseAfterBuy = false;
    }

    private void OnDisable()
    {
	    _.GetSystem<ShopSystem>().askIfUseAfterBuy = true;
    }
}
