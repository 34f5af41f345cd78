using System.Linq;
using BRARIMEX;

/// <summary>
/// Gifts between players: the items one may give to another player (from PlayerInfo, or in reply to
/// a gift received), each shown in its details window with a gift button, and sending one.
/// </summary>
public class GiftingSystem : AGameSystem
{
	/// <summary>
	/// Opens a details window with a gift button for each item; the first one ends on top.
	/// </summary>
	public void OpenGifting(string portalId)
	{
		_.Endpoints.SendAndRespond<GiftingDTO>(MessageType.GET_AVAILABLE_GIFTS, new object[] { portalId }, true, gifts =>
		{
			foreach (int itemId in gifts.items.Reverse())
			{
				_.WindowsManager.OpenWindow<ShopItemInfo>(false).Init(_.Model.ShopModel.GetItemById(itemId), new ItemContextGift(portalId));
			}
		});
	}

	public void SendGift(string personId, int itemId)
	{
		Send(MessageType.SEND_GIFT, new object[] { personId, itemId }, true);
	}
}
