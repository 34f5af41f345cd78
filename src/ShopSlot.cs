/*
 * One shop row in the scroll. Init clears the previous price entries and adds new ones: under a
 * promotion, a single discounted entry for the main currency; otherwise one entry per positive
 * price in the order gems, gold, silver, plus knowledge. Below the required level the row is
 * grayed out and padlocked. Permanently bought or restricted items show the bought state. A click
 * opens the item info window with a buy context.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopSlot : WindowElement, IScroll<ShopItemDTO> {
    ShopItemDTO ItemDTO;
    void Start() {
        GetElementByName<Text>("_textBuy").text = GetLockit("btnBuyLabel");
    }

    public void Init(ShopItemDTO itemDTO, object[] args = null, System.Action callback = null) {
        var imgComponents = GetComponentsInChildren<Image>();
        foreach(var x in imgComponents)
        {
            // Stops these images from being clipped by a mask.
            x.maskable = false;
        }

        ItemDTO = itemDTO;

        // Destroy is deferred until the end of the frame, so childCount does not shrink while this
        // loop runs.
        for (int i = 0; i < GetElementByName("currencies").transform.childCount; i++)
        {
            Destroy(GetElementByName("currencies").transform.GetChild(i).gameObject);
        }
        if (itemDTO.HasPromo())
        {
            GetElementByName("currencies").AddSubWindow<CurrencySlotWithDiscount>().fillWithData(itemDTO, itemDTO.GetMainCurrency(true));        
        } 
        else
        {
            foreach (Currency item in new Currency[] { Currency.Gems, Currency.Gold, Currency.Silver })
            {
                if (itemDTO.Worth(item, true) > 0)
                {
                    GetElementByName("currencies").AddSubWindow<CurrencySlotWithDiscount>().fillWithData(itemDTO, item);
                    
                }
            }
            if(ItemDTO.knowledge > 0)
            {
                Sprite knowledgeIcon = _.GetSystem<GraphicsSystem>().GetCurrencySprite(Currency.EditorCurrency.Knowledge);
                knowledgeIcon = AssetDownloader.GetSprite(knowledgeIcon);
                GetElementByName("currencies").AddSubWindow<CurrencySlotWithDiscount>().fillWithSpriteAndValue(knowledgeIcon, ItemDTO.knowledge.ToString());
            }
        }

        GetElementByName("panelPromoDiscount").SetActive(itemDTO.HasPromo());
        // The discount text is always set, even when its panel is hidden.
        GetText("_textDiscount").text = "-" + itemDTO.Discount.ToString() + "%";
        GetElementByName("panelQuantity").SetActive(itemDTO.amount > 1);
        GetText("textQuantity").text = itemDTO.amount.ToString();
        if (itemDTO.reqLevel <= _.Model.Profile.level)
        {
            GetElementByName("panelPadlock").SetActive(false);
            GetElementByName("panelPadlockSmall").SetActive(false);

            SetMaterial(gameObject, null, true);
        } 
        else
        {
            GetElementByName("panelPadlock").SetActive(true);
            GetElementByName("panelPadlockSmall").SetActive(true);

            // Grays the whole row, then resets panelInfo to the default material so that panel
            // keeps its normal colors.
            SetMaterial(gameObject, _.GetSystem<GraphicsSystem>().Grayscale, true);
            GetElementByName<Image>("panelInfo").material = null;
        }
        GetElementByName("panelPromoNew").SetActive(itemDTO.isNew);
        GetElementByName("newItemIndicator").SetActive(false);

        Dictionary<int, int> outtedItems = _.GetSystem<ShopSystem>().Restrictions;       
        // A restriction value of 0 or less shows the same bought state as a permanent purchase.
        if (_.Model.ShopModel.IsItemPermanentlyBought(itemDTO) || (outtedItems.ContainsKey(itemDTO.id) && outtedItems[ItemDTO.id] <= 0))
        {
            markAsPermanentlyBought();
        } else
        {
            GetElementByName("_textBuy").SetActive(true);
            GetElementByName("panelPermanentlyBought").SetActive(false);
        }

        GameObject icon = GetElementByName("icon");
        _.TextureManager.SetTexture(icon, itemDTO.img_url);
    }

    public void markAsPermanentlyBought() {
        GetElementByName("panelPadlockSmall").SetActive(false);
        GetElementByName("_textBuy").SetActive(false);
        GetElementByName("panelPermanentlyBought").SetActive(true);
    }

    public void onBuyBtnClick() {
        _.GetSystem<ShopSystem>().OpenItemInfo(ItemDTO, new ItemContextBuy());
    }
}
