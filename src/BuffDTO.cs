/// <summary>
/// One buff: its granting shop item plus setup, start and end timestamps.
/// </summary>
public class BuffDTO {
	public ShopItemDTO item;
	public int setupTimestamp;
	public int startTimestamp;
	public int endTimestamp;
}
