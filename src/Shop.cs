/*
 * Shows one shop subcategory as a scrolling list of items or packages, together with the player's
 * currency panels and an optional lower strip that holds a promotion countdown or a knowledge/chip
 * balance. FillWithData builds the items list and hands FillSlot to SlotsWheel.PopulateScroll,
 * which calls it back for each index. The lower strip is redrawn by UpdateLowerFields from three
 * places: FillWithData, promotion updates and profile changes. These share the shopType, subcat
 * and lastTime fields. Promotion events are subscribed in Start and dropped in OnDestroy; profile
 * events are subscribed in OnEnable and dropped in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Shop : WindowComponent {
    [SerializeField]
    private Image InGameCurrencyImage;
    private Text timer;
    [SerializeField]
    private GameObject panelPromo, promoStuff;

    private List<ShopItemDTO> items;
    private PackagesDTO[] packagesIds;

    [SerializeField]
    private GameObject knowledgePanel;

    [SerializeField]
    private Text knowledgeText;

    [SerializeField]
    private GameObject longerBG;

    private ShopSubCategoryDTO subcat;

    private ShopSystem.LowerFieldsType shopType;

    /// <summary>
    /// Countdown value from the previous non-standard redraw. It is used to detect the moment the
    /// countdown reaches zero, and it is replayed by updateCurrencies.
    /// </summary>
    private int lastTime;
    
    private void Awake()
    {
        // Runs before Start has looked up the timer, which is why UpdateLowerFields fetches the
        // timer lazily.
        updateCurrencies();
    }

    private void Start () {
        timer = this.GetElementByName<Text>("textTimer");
        PromotionsSystem.onShopPromoUpdate += OnPromoUpdate;

        OnPromoUpdate(_.Model.ShopPromotion);
    }

    private void OnDestroy()
    {
        PromotionsSystem.onShopPromoUpdate -= OnPromoUpdate;
    }

    private void OnPromoUpdate(ShopPromotionModel model)
    {
        // A magazine subcategory always gets the knowledge strip, whether or not a promotion is
        // active. Any other subcategory gets the promotion strip only while a promotion is active.
        // With no active promotion, a non-magazine shop leaves the strip as it is.
        if (model.Active)
        {
            if(subcat != null && subcat.pseudoType == "magazine")
            {
                UpdateLowerFields(ShopSystem.LowerFieldsType.KNOWLEDGE, model.RemainingTime);
            }
            else
            {
                UpdateLowerFields(ShopSystem.LowerFieldsType.PROMOTION, model.RemainingTime);
            }            
        }
        else
        {
            if (subcat != null && subcat.pseudoType == "magazine")
            {
                UpdateLowerFields(ShopSystem.LowerFieldsType.KNOWLEDGE, model.RemainingTime);
            }
        }
    }

    private void UpdateLowerFields(ShopSystem.LowerFieldsType fieldType, int time = 0)
    {
        // Every non-standard type thickens the swipe area and shows panelPromo. The countdown part
        // is visible only while time is positive.
        var swipeTransform = GetElementByName("swipe").transform as RectTransform;

        if (swipeTransform == null)
        {
            return;
        }

        if (fieldType != ShopSystem.LowerFieldsType.STANDARD)
        {
            SetThickerPanel(swipeTransform);

            panelPromo.SetActive(true);
            promoStuff.SetActive(time > 0);

            if (timer == null)
            {
                timer = this.GetElementByName<Text>("textTimer");
            }

            // Negative times are clamped, so the text shows zero rather than a negative duration.
            timer.text = Util.timestampToString(Mathf.Max(time, 0));

            // Any type other than PROMOTION also shows the balance panel. KNOWLEDGE selects the
            // Knowledge currency, and every other type falls back to Chip.
            if (fieldType != ShopSystem.LowerFieldsType.PROMOTION)
            {
                knowledgePanel.SetActive(true);
                InGameCurrencyImage.sprite = _.GetSystem<GraphicsSystem>().GetCurrencySprite(fieldType == ShopSystem.LowerFieldsType.KNOWLEDGE ? Currency.EditorCurrency.Knowledge : Currency.EditorCurrency.Chip);

                knowledgeText.text = _.Model.Profile.Currencies.Get(fieldType == ShopSystem.LowerFieldsType.KNOWLEDGE ? Currency.Knowledge : Currency.Chip).ToString();
            }

            // The window closes only when the countdown goes from positive to zero or below. For
            // example, lastTime 5 followed by time 0 closes it. When updateCurrencies replays
            // lastTime, time equals lastTime, so this never fires.
            if (lastTime > 0 && time <= 0)
            {
                _.WindowsManager.CloseWindow(this);
            }

            lastTime = time;
        }
        else
        {
            SetThinnerPanel(swipeTransform);
        }
    }

    private void SetThinnerPanel(RectTransform swipeTransform)
    {
        panelPromo.SetActive(false);
        longerBG.SetActive(false);
        promoStuff.SetActive(false);
        knowledgePanel.SetActive(false);

        // The thin layout puts the swipe area's top edge 150 units below its anchor. The thick
        // layout uses 190, leaving 40 units for the lower strip.
        swipeTransform.offsetMax = new Vector2(0, -150);   
    }

    private void SetThickerPanel(RectTransform swipeTransform)
    {
        longerBG.SetActive(true);

        swipeTransform.offsetMax = new Vector2(0, -190);
    }

    public void onMoneyClick()
    {
        _.GetSystem<PaymentsSystem>().OpenGoldpacksWindow();
    }

    void OnEnable()
    {
        PlayerProfileSystem.OnProfileChanged += updateCurrencies;
        updateCurrencies();
    }

    void OnDisable()
    {
        PlayerProfileSystem.OnProfileChanged -= updateCurrencies;
    }

    /// <summary>
    /// The slot is of the type that FillWithData gave PopulateScroll: a PackageSlot for a
    /// subcategory of packages, a ShopSlot otherwise.
    /// </summary>
    void FillSlot(int index, WindowElement _slot)
    {
        // In the packages branch of FillWithData, items and packagesIds are built in parallel and
        // unfiltered, so index i refers to the same entry in both arrays.
        if (_slot is ShopSlot)
        {
            (_slot as ShopSlot).Init(items[index]);
        }
        else
        {
            (_slot as PackageSlot).Init(items[index], packagesIds[index]);
        }
    }

    public void UpdateSlots() {
        GetComponent<SlotsWheel>().UpdateSlots();
    }

    public void FillWithData(ShopSubCategoryDTO subcat, ShopSystem.LowerFieldsType type = ShopSystem.LowerFieldsType.STANDARD)
    {
        shopType = type;

        // If a subcategory has both items and packages, the items branch wins. If it has neither,
        // the scroll is left untouched, but subcat and the lower strip are still updated.
        if (subcat.items.Length != 0)
        {
            var ids = subcat.items;

            items = new List<ShopItemDTO>();
            foreach (var id in ids)
            {
                var itemDTO = _.Model.ShopModel.GetItemById(id);
                // An item is kept when it is in the shop and costs no gems. When the profile has
                // gems available, every item is kept.
                if ((itemDTO.inShop && (itemDTO.Worth(Currency.Gems,true) == 0)) || _.Model.Profile.gemsAvailable) {
                    items.Add(itemDTO);
                }
            }

            SlotsWheel sw = GetComponent<SlotsWheel>();
            sw.PopulateScroll<ShopSlot>(FillSlot, items.Count, null);
            GetText("textCategoryName").text = subcat.name;
            GetElementByName("panelGems").SetActive(_.Model.Profile.gemsAvailable);
        }
        else if (subcat.packages.Length != 0)
        {
            packagesIds = subcat.packages;

            items = new List<ShopItemDTO>();

            // Packages are not filtered, which keeps items aligned with packagesIds for FillSlot.
            foreach (var e in packagesIds)
            {
                var itemDTO = _.Model.ShopModel.GetItemById(e.id);
                items.Add(itemDTO);
            }

            SlotsWheel sw = GetComponent<SlotsWheel>();
            sw.PopulateScroll<PackageSlot>(FillSlot, items.Count);
            GetText("textCategoryName").text = subcat.name;
            GetElementByName("panelGems").SetActive(_.Model.Profile.gemsAvailable);
            GetElementByName("currencyImage").GetComponent<Image>().sprite = _.GetSystem<GraphicsSystem>().GetCurrencySprite(Currency.EditorCurrency.Chip);
        }

        // Stored before the redraw so that later promotion updates can tell a magazine subcategory
        // apart.
        this.subcat = subcat;

        UpdateLowerFields(shopType);
    }

    /// <summary>
    /// Fills the list from bare item ids with the same filter as the items branch. It leaves
    /// subcat, shopType and the lower strip untouched.
    /// </summary>
    public void FillWithData(string name, int[] itemIds)
    {
        items = new List<ShopItemDTO>();
        foreach (var id in itemIds)
        {
            var itemDTO = _.Model.ShopModel.GetItemById(id);
            if ((itemDTO.inShop && (itemDTO.Worth(Currency.Gems,true) == 0)) || _.Model.Profile.gemsAvailable)
            {
                items.Add(itemDTO);
            }
        }

        SlotsWheel sw = GetComponent<SlotsWheel>();
        sw.PopulateScroll<ShopSlot>(FillSlot, items.Count);
        GetText("textCategoryName").text = name;
        GetElementByName("panelGems").SetActive(_.Model.Profile.gemsAvailable);
    }
        
    void updateCurrencies()
    {
        // Rebuilt on every call, so each profile change creates a fresh controller per currency
        // with the current amount.
        Dictionary<Currency, PlayersCurrencyView> currencyViews = new Dictionary<Currency, PlayersCurrencyView>() {
            { Currency.Silver, this.GetElementByName<InjectPrefab>("panelSilver").GetComponentFromInstance<PlayersCurrencyView>() },
            { Currency.Gold, this.GetElementByName<InjectPrefab>("panelGold").GetComponentFromInstance<PlayersCurrencyView>() },
            { Currency.Gems, this.GetElementByName<InjectPrefab>("panelGems").GetComponentFromInstance<PlayersCurrencyView>() }
        };
        foreach (KeyValuePair<Currency, PlayersCurrencyView> item in currencyViews)
        {
            // Gold and Gems get a plus button that opens the gold packs window; Silver gets none.
            new PlayersCurrencyController(item.Value, item.Key, _.Model.Profile.GetAmount(item.Key), item.Key == Currency.Gold || item.Key == Currency.Gems ? new Pair<ButtonIcon, System.Action>(ButtonIcon.Plus, delegate { _.GetSystem<PaymentsSystem>().OpenGoldpacksWindow(); }) : null);
        }

        // Refreshes the knowledge/chip balance using the last countdown value, so the timer is not
        // reset.
        UpdateLowerFields(shopType, lastTime);
    }

}
