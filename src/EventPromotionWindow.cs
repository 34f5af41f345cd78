/*
 * Shows the event promotion: a countdown to model.toEnd and a SlotsWheel of shop slots. fill
 * resolves each promoted id through Model.ShopModel and subscribes onTick to the per-second timer
 * only while time remains. onTick refreshes the countdown and hides the promotion once it runs
 * out. The subscription is removed on close, on expiry and in hidePromo.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using static _;
using UnityEngine.UI;

public class EventPromotionWindow : WindowComponent
{
    private Text timer;
    private List<ShopItemDTO> items;

    private EventPromotionDTO model;

    /// <summary>
    /// Seconds left, truncated to an int. With toEnd 500 at 120.7 seconds since startup, this gives
    /// 379.
    /// </summary>
    private int toPromoEnd
    {
        get
        {
            return (int)(model.toEnd - Time.realtimeSinceStartup);
        }
    }

    public void fill()
    {
        model = Model.seasonalEvents.promotion;

        // With no promotion in the event data, the window shows the time-out message and hides the
        // timer and wheel.
        if (model == null)
        {
            hidePromo();
            return;
        }

        timer = GetText("textTimer");

        if (toPromoEnd > 0)
        {
            _.Timer.onEachSecondWithTime += onTick;
        }
        else
        {
            hidePromo();
            return;
        }

        GetText("textPromotion").text = GetLockit("dialogShopPromoMsgLabel");
        items = new List<ShopItemDTO>();

        foreach (ItemIdDTO item in model.items)
        {
            ShopItemDTO realItem = Model.ShopModel.GetItemById(item.id);
            items.Add(realItem);
        }

        // Each wheel slot i is filled by fillSlot from items[i], with an event-promo context.
        SlotsWheel wh = GetComponent<SlotsWheel>();
        wh.PopulateScroll<ShopSlot>(fillSlot, items.Count);
    }

    private void fillSlot(int index, WindowElement _slot)
    {
        ShopSlot slot = _slot as ShopSlot;

        slot.Init(items[index], new object[] { new ShopSlotEventPromoContext() });
    }

    private void Awake()
    {
        onClose = OnClosing;
    }

    private void OnClosing()
    {
        _.Timer.onEachSecondWithTime -= onTick;
    }

    private void hidePromo()
    {
        _.Timer.onEachSecondWithTime -= onTick;
        GetText("textPromotion").text = GetLockit("questMgrTimeOutMsg");
        GetElementByName("textTimer").SetActive(false);
        GetElementByName("swipe").SetActive(false);
    }

    private void onTick(double time)
    {
        if (toPromoEnd < 0)
        {
            _.Timer.onEachSecondWithTime -= onTick;
            hidePromo();
        }

        timer.text = Util.timestampToString(toPromoEnd);
    }

}
