/*
 * Shop slot in the requirements list. It keeps the fishery passed as args[0] for buying and item
 * info, and after a purchase of its own vehicle or licence item it switches to the buy button's
 * FisheryToChange.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RequirementsSlot : FishInfoItemSlot {

    private object[] args;

    void OnEnable () 
    {
        ShopSystem.OnBuySuccessfull += ChangeFishery;
    }

    void OnDisable()
    {
        ShopSystem.OnBuySuccessfull -= ChangeFishery;
    }

    public override void Init(ShopItemDTO item, object[] args = null, Action callback = null)
	{
		base.Init(item, args, callback);
        // Stored after base.Init; onBuyClick and onInfoClick read args[0] from it.
        this.args = args;
	}

    public void ChangeFishery(BuyButtonComponent buyBtn)
    {
        // Every enabled slot receives each purchase, so each one reacts only to its own item.
        if (buyBtn.ItemComponent.ItemDTO.id == Item.id)
        {
            if (buyBtn.ItemComponent.ItemDTO.type == "vehicle" || buyBtn.ItemComponent.ItemDTO.type == "licence")
            {
                if (buyBtn.FisheryToChange != null)
                {
                    _.GetSystem<FisherySystem>().ChangeFishery(buyBtn.FisheryToChange.id, true);
                }
            }
        }
    }

    public override void onBuyClick (BuyButtonComponent buyComponent)
	{
		// The as cast yields null if args[0] is not a FisheryDTO.
		buyComponent.buy(args[0] as FisheryDTO, true);
	}

	public override void onInfoClick()
	{
		_.GetSystem<ShopSystem>().OpenItemInfo(GetComponent<ItemComponent>().ItemDTO, new ItemContextInfo(), true, args[0] as FisheryDTO);
    }
}
