/// <summary>
/// Groups a shop, an array of shop restrictions and two strings as plain public fields, with no
/// logic.
/// </summary>
public class EventShopDTO {
    public ShopDTO shop;
    public ShopRestrictionDTO[] shop_restrictions;
    public string shop_background;
    public string resource;
}
