/*
 * Fish choice slot: a click stores the shop item id as the profile's magic parameter, then raises
 * AfterFishWasSelected.
 */
using g = _;
using UnityEngine;

public class ChooseMagicFishSlot : FishInfoSlot {
	
	public event Done AfterFishWasSelected;
	
	private int Id;
	
	public void InitMagic(ShopItemDTO shopItemFish)
	{
		InitWithoutInfo (shopItemFish, true);

		Id = shopItemFish.id;
	}
	
	public void onClick()
	{
		g.GetSystem<PlayerProfileSystem> ().setMagicParameter (Id);
		if (AfterFishWasSelected != null) AfterFishWasSelected ();
	}
}
