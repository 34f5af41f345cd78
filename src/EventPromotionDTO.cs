/// <summary>
/// Ids of the promoted items, plus toEnd, which is compared against seconds since startup.
/// </summary>
public class EventPromotionDTO
{
	public ItemIdDTO[] items;
	public int toEnd;
}
