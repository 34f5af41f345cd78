/*
 * A shop item slot for a magazine event. Init shows the item's reward and price slots, plus a
 * padlock and grayscale when the player's level is too low; the buy button opens the shop's item
 * info for the stored item.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MagazineEventSlot : WindowElement, IScroll<ShopItemDTO>
{
    [SerializeField] private Text  _textBuy;
    [SerializeField] private GameObject currencies;
    [SerializeField] private GameObject panelPadlockSmall;
    [SerializeField] private GameObject panelPadlock;
    [SerializeField] private GameObject panelInfo;
    [SerializeField] private RewardInfoSlot itemSlot;

    private  ShopItemDTO ItemDTO;

    void Start()
    {
        _textBuy.text = GetLockit("btnBuyLabel");
    }

    public void Init(ShopItemDTO itemDTO, object[] args = null, Action callback = null)
    {
        // Turning off masking on every child image makes them draw regardless of any parent mask.
        Image[] images = GetComponentsInChildren<Image>();

        foreach(Image image in images)
        {
            image.maskable = false;
        }

        ItemDTO = itemDTO;
        // Old price slots are destroyed so a re-initialised slot does not stack prices from the
        // previous item.
        for (int i = 0; i < currencies.transform.childCount; i++)
        {
            Destroy(currencies.transform.GetChild(i).gameObject);
        }

        // A promo item shows one discounted slot in its main currency; otherwise there is one slot
        // per currency with a positive price, in gems, gold, silver order, then knowledge; e.g. 50
        // gold and 10 silver give two slots.
        if (itemDTO.HasPromo())
        {
            currencies.AddSubWindow<CurrencySlotWithDiscount>().fillWithData(itemDTO, itemDTO.GetMainCurrency());

        } else
        {
            foreach (Currency currency in new[] { Currency.Gems, Currency.Gold, Currency.Silver })
            {
                if (itemDTO.Worth(currency) > 0)
                {
                    currencies.AddSubWindow<CurrencySlotWithDiscount>().fillWithData(itemDTO, currency);
                }
            }
            if (ItemDTO.knowledge > 0)
            {
                Sprite sprite = _.GetSystem<GraphicsSystem>().GetCurrencySprite(Currency.EditorCurrency.Knowledge);
                sprite = AssetDownloader.GetSprite(sprite);
                currencies.AddSubWindow<CurrencySlotWithDiscount>().fillWithSpriteAndValue(sprite, ItemDTO.knowledge.ToString());
            }
        }
        // Unlocked when reqLevel is at most the profile level; e.g. reqLevel 10 locks a level-8
        // player.
        if (itemDTO.reqLevel <= _.Model.Profile.level)
        {
            panelPadlock.SetActive(false);
            panelPadlockSmall.SetActive(false);
            SetMaterial(gameObject, null, true);
        }
        else
        {
            panelPadlock.SetActive(true);
            panelPadlockSmall.SetActive(true);
            SetMaterial(gameObject, _.GetSystem<GraphicsSystem>().Grayscale, true);

            // Set after the grayscale call so the info panel image ends with no material.
            panelInfo.GetComponent<Image>().material = null;
        }
        var res = _.GetSystem<ShopSystem>().Restrictions;
        _textBuy.gameObject.SetActive(true);
        
        itemSlot.FillWithData(itemDTO, new ItemContextInfo(), false);
    }

    public void onBuyBtnClick()
    {
        _.GetSystem<ShopSystem>().OpenItemInfo(ItemDTO, new ItemContextBuy());
    }
}
