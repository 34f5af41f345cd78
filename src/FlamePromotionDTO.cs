/// <summary>
/// Data holder for a flame promotion: time to end, topic, message and the items offered.
/// </summary>
public class FlamePromotionDTO {
	public int toEnd;
	public string topic;
	public string message;
	public ShopItemDTO[] items;
 }
