/// <summary>
/// Shop restriction entry: an id and its remaining count, copied into the shop system's
/// restrictions table.
/// </summary>
public class ShopRestrictionDTO
{
  public int id;
  public int remaining;
}
