using System;

/// <summary>
/// Shop and goldpack promotions: tells the shop and the main screen when they change.
/// </summary>
public class PromotionsSystem : AGameSystem
{
    public static event Action onShopPromoStateChange;
    public static event Action<ShopPromotionModel> onShopPromoUpdate;

    public static void getGoldpackAmounts(GoldpackDTO goldpack, out int extra, out int display)
    {
        throw new NotImplementedException();
    }
}
