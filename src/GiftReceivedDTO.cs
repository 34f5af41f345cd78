/*
 * Gift message payload naming the sender and the item received.
 */
using BRARIMEX;
using SimpleJSON;

public class GiftReceivedDTO: OneOnOneMessageDTO
{
	public int fromWhomId;
	public int ItemId;
	public ShopItemDTO item;
	public string fromPortalId;
}
