using System;

/// <summary>
/// A fish tile (image, name, level, knowledge). Filled from a FishDTO by scrolls and wheels, from a
/// fish id for quests and rankings, from a shop item, or from a profile's best fish.
/// Declared from its callers; not written yet.
/// </summary>
public class FishInfoSlot : WindowElement, IScroll<FishDTO>
{
	public void Init(FishDTO fish, object[] args = null, Action callback = null)
	{
		throw new NotImplementedException();
	}

	public void InitForQuest(int fishId, bool showInfo)
	{
		throw new NotImplementedException();
	}

	public void InitForQuest(int fishId, bool showInfo, string text)
	{
		throw new NotImplementedException();
	}

	public void InitWithoutInfo(ShopItemDTO fish, bool flag)
	{
		throw new NotImplementedException();
	}

	/// <summary>PlayerInfo: the profile's best fish (shop item) and its caught record (weight).</summary>
	public void InitInfo(ShopItemDTO fish, ProfileDTO.FishRecordDTO record, bool flag)
	{
		throw new NotImplementedException();
	}
}
