/// <summary>
/// Reward payload for a daily bonus claim; DailyBonusPopupWindow reads only items.
/// </summary>
public class DailyBonusRewardDTO
{
    public int exp;
    public int points;
    public int clubRankPoints;
    public CurrenciesDTO currencies;
    public BadgeDTO[] badges;
    public ShopItemDTO[] items;
    public object from;
}
