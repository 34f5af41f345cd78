using System;
using BRARIMEX;

/// <summary>
/// Shop and goldpack promotions: tells the shop and the main screen when they change. The shop
/// promotion comes with the initial data and with any reply's promotion field; while it runs,
/// onShopPromoUpdate ticks every second for the timers, and onShopPromoStateChange fires when it
/// starts or ends.
/// </summary>
public class PromotionsSystem : AGameSystem
{
    public static event Action onShopPromoStateChange;
    public static event Action<ShopPromotionModel> onShopPromoUpdate;

    private bool wasActive;

    private void Start()
    {
        Timer.onEachSecond += onEachSecond;
    }

    private void OnDestroy()
    {
        if (Timer != null)
        {
            Timer.onEachSecond -= onEachSecond;
        }
    }

    [SubscribeTo(typeof(InitialDataDTO))]
    public void onInitialData(MessageType mt, InitialDataDTO msg, JS.Data json, object data)
    {
        setShopPromotion(msg.currentPromotion);
    }

    [SubscribeTo(typeof(CurrentPromotionDTO))]
    public void onPromotion(MessageType mt, CurrentPromotionDTO msg, JS.Data json, object data)
    {
        setShopPromotion(msg);
    }

    private void setShopPromotion(CurrentPromotionDTO promotion)
    {
        Model.ShopPromotion.Set(promotion);
        update(true);
    }

    private void onEachSecond()
    {
        if (wasActive)
        {
            update(false);
        }
    }

    private void update(bool changed)
    {
        ShopPromotionModel promotion = Model.ShopPromotion;
        if ((changed || promotion.Active) && onShopPromoUpdate != null)
        {
            onShopPromoUpdate(promotion);
        }
        if (promotion.Active != wasActive)
        {
            wasActive = promotion.Active;
            if (onShopPromoStateChange != null)
            {
                onShopPromoStateChange();
            }
        }
    }

    /// <summary>
    /// The amount of the pack's currency that it gives (its promo amount, if it has one) and what
    /// that is above its regular amount.
    /// </summary>
    public static void getGoldpackAmounts(GoldpackDTO goldpack, out int extra, out int display)
    {
        Currency currency = goldpack.Value(Currency.Gems) > 0 ? Currency.Gems : Currency.Gold;
        display = (int)goldpack.Value(currency);
        extra = display - (int)goldpack.Value(currency, false);
    }
}
