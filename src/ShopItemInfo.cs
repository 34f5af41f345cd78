/*
 * Item detail window whose buttons are chosen by the ItemContext passed to Init: gift, buy, gift
 * receive or club-buff sending. It also shows the level padlock, quantity, icon and knowledge
 * value. OnEnable hides every option panel; Init turns on at most one of them. Update hides the
 * buy panel again once the buy conditions stop holding. The FillWithData overloads reuse the same
 * layout for a currency amount or a badge. Each action handler closes the window and forwards the
 * stored item and context to the matching system.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(ItemComponent))]
public class ShopItemInfo : WindowComponent {
    ShopItemDTO ItemDTO;

    [SerializeField]
    GameObject buyPanel, textName, textDesc, panelPadlock, receiveItemContext;

    public System.Action<ShopItemDTO> overritenOnUseClick;
    bool AddBuffIfPossible;
    FisheryDTO FisheryToChangeAfterBuy;
    ItemContext Context;

    public void Init(ShopItemDTO itemDTO, ItemContext context, bool addBuffIfPossible=false, FisheryDTO fisheryToChangeAfterBuy=null, long amount=0, bool buttonuse=false) {
        Context = context;
        ItemDTO = itemDTO;
        // Only this context type replaces the use action. For any other context, the field keeps
        // its previous value.
        if (context is ItemContextOnUseAction) {
            overritenOnUseClick = ((ItemContextOnUseAction)context).onUseAction;
        }
        FisheryToChangeAfterBuy = fisheryToChangeAfterBuy;
        AddBuffIfPossible = addBuffIfPossible;

        // info about item
        GetElementByName<Text>("textDesc").text = itemDTO.description.Replace("<br />", "\n");
        // Below the required level, the padlock stays visible and shows that level.
        if (_.Model.Profile.level < itemDTO.reqLevel) {
            GetElementByName<Text>("textLevel").text = itemDTO.reqLevel.ToString();
        } else {
            panelPadlock.SetActive(false);
        }

        // An explicit amount wins over the item's own amount. For example, amount 0 with item
        // amount 3 shows the panel with "3"; amount 0 with item amount 1 hides it.
        GetElementByName("panelQuantity").SetActive(amount>0 || itemDTO.amount > 1);
        GetText("textQuantity").text = amount>0 ? amount.ToString() : itemDTO.amount.ToString();

        _.TextureManager.SetTexture(GetElementByName("panelIcon"), itemDTO.img_url);
        textName.GetComponent<Text>().text = itemDTO.name;

        // enable use item button only when possible
        GetElementByName("btnUse").SetActive(buttonuse && context.showUseButton && ItemDTO.inBackpack && !(ItemDTO.type == "vehicle") && !(ItemDTO.type == "magazine") && !(ItemDTO.type == "wzmacniacz"));
        GetText("textRespondToReceive").text = GetLockit("useBtnLabel").ToUpperFirst();

        textName.GetComponent<Text>().text = itemDTO.name;
        // Item ids that map to a value of 0 or less are treated like permanently bought items, so
        // they cannot be bought. Ids that are absent are not restricted.
        Dictionary<int, int> outtedItems = _.GetSystem<ShopSystem>().Restrictions;

        // what the provided context is
        if (Context.GetType() == typeof(ItemContextGift)) {
            prepareGiftOption(ItemDTO.name);
        } else if (Context is ItemContextBuy && ItemDTO.reqLevel <= _.Model.Profile.level && (ItemDTO.Worth(Currency.Gems, true) == 0 || _.Model.Profile.gemsAvailable) && !_.Model.ShopModel.IsItemPermanentlyBought(ItemDTO) && (!outtedItems.ContainsKey(ItemDTO.id) || outtedItems[ItemDTO.id] > 0)) {
            prepareBuyOption(ItemDTO.name);
        } else if (Context.GetType() == typeof(ItemContextGiftReceive)) {
            PrepareReceiveOption();
        } else if (Context.GetType() == typeof(ItemContextSendClubBuff)) {
            // A club-buff context requires the item to be a BuffItemDTO.
            PrepareBuffSender(((BuffItemDTO)ItemDTO).multiplier);
        }

        if(ItemDTO.type == "magazine" && ItemDTO.knowledge > 0)
        {
            GetElementByName<Text>("textKnowledge").text = itemDTO.knowledge.ToString();
        }
        else
        {
            GetElementByName("btnBuyKnowledge").SetActive(false);
        }
    }

    void Update()  {
        Dictionary<int, int> outtedItems = _.GetSystem<ShopSystem>().Restrictions;
        // The exact negation of the buy condition in Init, with a null context added, checked
        // every frame. For example, once a purchase makes the item permanently bought, the buy
        // panel disappears. It is never shown again here.
        if (Context == null || !(Context is ItemContextBuy) || ItemDTO.reqLevel > _.Model.Profile.level || (ItemDTO.Worth(Currency.Gems, true) != 0 && !_.Model.Profile.gemsAvailable) || _.Model.ShopModel.IsItemPermanentlyBought(ItemDTO) || (outtedItems.ContainsKey(ItemDTO.id) && outtedItems[ItemDTO.id] <= 0))
        {
            GetElementByName("shopItemContext").SetActive(false);
        }
    }

    void PrepareBuffSender(float multiplier) {
        panelPadlock.SetActive(false);
        GetElementByName("clubBuffItemContext").SetActive(true);
        GetElementByName("textQuantity").SetActive(true);
        // Turns the multiplier into a percentage bonus. For example, 1.25 gives (0.25 × 100)
        // rounded, which is "25%".
        GetElementByName<Text>("textQuantity").text = Mathf.RoundToInt((multiplier - 1f) * 100f) + "%";
    }

    public void OnUseItemClick() {
        if (overritenOnUseClick == null)
            _.GetSystem<PlayerProfileSystem>().UseItem(ItemDTO, false);
        else
            overritenOnUseClick(ItemDTO);

        onBackClick();
    }

    public void onSendClubBuffClick()
    {
        onBackClick();
        // Valid only for an ItemContextSendClubBuff context. The window closes before the buff is
        // sent.
        var context = Context as ItemContextSendClubBuff;
        _.GetSystem<ClubSystem>().SendBuffTo(ItemDTO, context.to, context.club);
    }
    
    public void onBuyClick(BuyButtonComponent buyBtn) { 
        // Reuses the ItemComponent that RequireComponent guarantees, or adds one. The initialised
        // component is handed to the button before it buys.
        buyBtn.ItemComponent = (GetComponent<ItemComponent>() ?? gameObject.AddComponent<ItemComponent>()).Init(ItemDTO);
        buyBtn.buy(FisheryToChangeAfterBuy, AddBuffIfPossible);     
    }

    internal void FillWithData(Currency currency, long amount)
    {
        GetText("textName").text = currency.Name;
        GetElementByName<Image>("panelIcon").sprite = currency.GetSprite();
        panelPadlock.SetActive(false);
        GetElementByName("panelQuantity").SetActive(amount > 0);
        GetText("textQuantity").text = amount.ToString();
        // The description is left empty whenever Desc equals DescLockit.
        textDesc.GetComponent<Text>().text = currency.Desc == currency.DescLockit ? string.Empty : currency.Desc;
    }

    void OnEnable()
    {
        ClearOptions();
    }

    internal void FillWithData(BadgeDTO badge, int place)
    {
        GetText("textName").text = badge.name;
        badge.ImageLoader.SetImage(GetElementByName<Image>("panelIcon"));
        panelPadlock.SetActive(false);
        GetElementByName("panelQuantity").SetActive(false);

        // Replaces the [RANK_PLACE] placeholder. For example, place 3 turns "[RANK_PLACE]" into
        // "3".
        textDesc.GetComponent<Text>().text = badge.description.Replace("[RANK_PLACE]", place.ToString());
    }

    public void onSendClick() {
        onBackClick();
        _.GetSystem<GiftingSystem>().SendGift(((ItemContextGift)Context).personId, ItemDTO.id);
    }

    public void onReceiveClick() {
        onBackClick();
        _.GetSystem<GiftingSystem>().OpenGifting(((ItemContextGiftReceive)Context).dto.fromPortalId);
    }

    void ClearOptions() {
        GetElementByName("btnUse").SetActive(false);
        GetElementByName("giftItemContext").SetActive(false);
        GetElementByName("shopItemContext").SetActive(false);
        receiveItemContext.SetActive(false);
        GetElementByName("clubBuffItemContext").SetActive(false);
    }

    void PrepareReceiveOption() {
        if (((ItemContextGiftReceive)Context).dto != null) {
            textName.GetComponent<Text>().text = ((ItemContextGiftReceive)Context).dto.topic;
        } else {
            Debug.LogError("DTO of the Item is not valid:" + ((ItemContextGiftReceive)Context).dto + ".");
        }
        // The sender's profile arrives asynchronously. The description is filled in afterwards,
        // with {player} replaced by the first profile's name.
        _.GetSystem<LoginSystem>().GetProfile(((ItemContextGiftReceive)Context).dto.fromPortalId).then((profile) => {
            textDesc.GetComponent<Text>().text = ((ItemContextGiftReceive)Context).dto.message.Replace("{player}", profile[0].getName());
        });
        panelPadlock.SetActive(false);
        receiveItemContext.SetActive(true);
    }

    void prepareGiftOption(string itemName) {
        GetElementByName("giftItemContext").SetActive(true);
        panelPadlock.SetActive(false);
        textName.GetComponent<Text>().text = itemName;
    }

    void prepareBuyOption(string itemName) {
        GetElementByName("shopItemContext").SetActive(true);
        textName.GetComponent<Text>().text = itemName;

        GameObject btnBuyGold = GetElementByName("btnBuyGold");
        GameObject btnBuyGems = GetElementByName("btnBuyGems");
        GameObject btnBuySilver = GetElementByName("btnBuySilver");       

        btnBuyGold.SetActive(false);
        btnBuyGems.SetActive(false);
        btnBuySilver.SetActive(false);

        GetElementByName("oldPriceGemsPanel").SetActive(false);
        GetElementByName("oldPriceGoldPanel").SetActive(false);
        // A gem price takes precedence and shows only the gems button. Otherwise, gold and silver
        // buttons appear for whichever of those prices is positive. The true argument gives the
        // current price and false gives the old price shown under a promotion.
        if (ItemDTO.Worth(Currency.Gems, true) > 0) {
            btnBuyGems.SetActive(true);
            GetText("textGems").text = ItemDTO.Worth(Currency.Gems, true).Shorten();

            if (ItemDTO.HasPromo())
            {
                GetElementByName("oldPriceGemsPanel").SetActive(true);
                GetText("textOldGemsPrice").text = ItemDTO.Worth(Currency.Gems, false).Shorten();
            }
        } else {
            

            if (ItemDTO.Worth(Currency.Gold, true) > 0) {
                btnBuyGold.SetActive(true);
                GetText("textGold").text = ItemDTO.Worth(Currency.Gold, true).Shorten();
                
                if (ItemDTO.HasPromo())
                {
                    GetElementByName("oldPriceGoldPanel").SetActive(true);
                    GetText("textOldGoldPrice").text = ItemDTO.Worth(Currency.Gold, false).Shorten();
                }
            }

            if (ItemDTO.Worth(Currency.Silver, true) > 0) {
                GetText("textSilver").text = ItemDTO.Worth(Currency.Silver, true).Shorten();
                btnBuySilver.SetActive(true);
            } 
            else
            {
                // With no silver price, the gold button takes over the silver button's rectangle.
                RectTransform t1 = btnBuyGold.transform as RectTransform;
                RectTransform t2 = btnBuySilver.transform as RectTransform;
                t1.offsetMin = t2.offsetMin;
                t1.offsetMax = t2.offsetMax;
            }
        }        
    }
}
