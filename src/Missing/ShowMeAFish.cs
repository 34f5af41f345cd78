using System;

/// <summary>
/// A fish picture view, filled from a shop item or a short fish record (rankings, event quests,
/// blackjack results, magazine events). Declared from its callers; not written yet.
/// </summary>
public class ShowMeAFish : WindowElement
{
	public void Init()
	{
		throw new NotImplementedException();
	}

	public void Init(ShopItemDTO fish, bool flag)
	{
		throw new NotImplementedException();
	}

	public void Init(LaconicFishDTO fish, bool flag)
	{
		throw new NotImplementedException();
	}
}
