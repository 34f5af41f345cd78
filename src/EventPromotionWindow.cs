using System;
using UnityEngine;
using System.Collections.Generic;
using _;
using UnityEngine.UI;

public class EventPromotionWindow : WindowComponent
{
    private Text timer;
    private List<ShopItemDTO> items;

    private EventPromotionDTO model;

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

        if (model == null)
        {
            hidePromo();
            return;
        }

        timer = getText("textTimer");

        if (toPromoEnd > 0)
        {
            _.timer.onEachSecondWithTime += onTick;
        }
        else
        {
            hidePromo();
            return;
        }

        getText("textPromotion").text = getLockit("dialogShopPromoMsgLabel");
        items = new List<ShopItemDTO>();

        foreach (ItemIdDTO item in model.items)
        {
            ShopItemDTO realItem = Model.ShopModel.getItemById(item.id);
            items.Add(realItem);
        }

        SlotsWheel wh = GetComponent<SlotsWheel>();
        wh.populateScroll(fillSlot, items.Count);
    }

    private void fillSlot(int index, WindowComponent _slot)
    {
        ShopSlot slot = _slot as ShopSlot;

        slot.fillWithData(items[index], new ShopSlotEventPromoContext());
    }

    public override void onClose()
    {
        _.timer.onEachSecondWithTime -= onTick;
    }

    private void hidePromo()
    {
        _.timer.onEachSecondWithTime -= onTick;
        getText("textPromotion").text = getLockit("questMgrTimeOutMsg");
        getElementByName("textTimer").SetActive(false);
        getElementByName("swipe").SetActive(false);
    }

    private void onTick(double time)
    {
        if (toPromoEnd < 0)
        {
            _.timer.onEachSecondWithTime -= onTick;
            hidePromo();
        }

        timer.text = Util.timestampToString(toPromoEnd);
    }

}
