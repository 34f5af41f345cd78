/// <summary>
/// Base for profile tabs, which ProfileCategories fills through FillWithData.
/// </summary>
public abstract class ProfileCategoriesPage : WindowElement
{
    public abstract void FillWithData(string portalId, PlayerStatsDTO stats, bool buttonVisible = false, CaughtFishDTO fish = null);
}
