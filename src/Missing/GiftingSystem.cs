using System;

/// <summary>
/// Gifts between players: opens the gifting window for a portal id (PlayerInfo, ShopItemInfo) and sends
/// an item as a gift (ShopItemInfo). Declared from its callers; not written yet.
/// </summary>
public class GiftingSystem : AGameSystem
{
	public void OpenGifting(string portalId)
	{
		throw new NotImplementedException();
	}

	public void SendGift(string personId, int itemId)
	{
		throw new NotImplementedException();
	}
}
