using System;

/// <summary>
/// A shop item tile with buy and info buttons; RequirementsSlot derives from it and overrides the
/// three virtuals. Declared from RequirementsSlot; not written yet.
/// </summary>
public class FishInfoItemSlot : WindowElement, IScroll<ShopItemDTO>
{
	/// <summary>The shown item (RequirementsSlot compares Item.id with the bought item's id).</summary>
	protected ShopItemDTO Item
	{
		get { throw new NotImplementedException(); }
	}

	public virtual void Init(ShopItemDTO item, object[] args = null, Action callback = null)
	{
		throw new NotImplementedException();
	}

	public virtual void onBuyClick(BuyButtonComponent buyComponent)
	{
		throw new NotImplementedException();
	}

	public virtual void onInfoClick()
	{
		throw new NotImplementedException();
	}
}
