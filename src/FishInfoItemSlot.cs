using System;

/// <summary>
/// A shop item tile with buy and info buttons: the item (its ItemComponent), name (textName),
/// picture (icon) and price in its main currency (textPrice), which its buy button
/// (BuyButtonComponent) pays in. RequirementsSlot derives from it and overrides the three virtuals.
/// </summary>
public class FishInfoItemSlot : WindowElement, IScroll<ShopItemDTO>
{
	/// <summary>The shown item (RequirementsSlot compares Item.id with the bought item's id).</summary>
	protected ShopItemDTO Item { get; private set; }

	public virtual void Init(ShopItemDTO item, object[] args = null, Action callback = null)
	{
		Item = item;
		GetComponent<ItemComponent>().Init(item);
		GetText("textName").text = item.name;
		_.TextureManager.SetTexture(GetElementByName("icon"), item.img_url);
		Currency currency = item.GetMainCurrency(false);
		GetText("textPrice").text = item.Worth(currency, false).ToString();
		GetComponentInChildren<BuyButtonComponent>(true).editorCurrency = currency.GetEditorCurrency();
	}

	public virtual void onBuyClick(BuyButtonComponent buyComponent)
	{
		buyComponent.buy();
	}

	public virtual void onInfoClick()
	{
		_.GetSystem<ShopSystem>().OpenItemInfo(Item, new ItemContextBuy());
	}
}
