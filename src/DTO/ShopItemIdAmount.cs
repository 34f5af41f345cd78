/// <summary>
/// A shop item given by id with an amount. Setting id copies the item's name, description and
/// image from the shop when the shop is loaded, so callers set it again once it is.
/// </summary>
public class ShopItemIdAmount : Showable
{
	private int _id;
	public int id
	{
		get { return _id; }
		set
		{
			_id = value;
			ShopItemDTO item;
			if (_.InitialData != null && _.InitialData.shop != null && _.InitialData.shop.Items.TryGetValue(value, out item))
			{
				name = item.name;
				description = item.description;
				img_url = item.img_url;
			}
		}
	}

	public ShopItemDTO Item
	{
		get { return _.Model.ShopModel.GetItemById(id); }
	}
}
