/*
 * Lists what a fishery requires and lets the player meet it. While enabled, the window listens for
 * shop purchases; a bought vehicle or licence, or a successful buy-in reply, switches to the
 * fishery stored by FillWithData. FillWithData must therefore be called before either path can
 * fire.
 */
using System.Collections.Generic;
using BRARIMEX;
using UnityEngine;

public class FisheryRequirementsWindow : WindowComponent
{
    private FisheryDTO Fishery;

	private void OnEnable()
    {
        ShopSystem.OnBuySuccessfull += ChangeFishery;
    }

    private void OnDisable()
    {
        ShopSystem.OnBuySuccessfull -= ChangeFishery;
    }

    public void ChangeFishery(BuyButtonComponent buyBtn)
	{
		// Any purchase of these two types triggers the switch, whichever item it was.
		if (buyBtn.ItemComponent.ItemDTO.type == "vehicle" || buyBtn.ItemComponent.ItemDTO.type == "licence")
		{
            _.GetSystem<FisherySystem>().ChangeFishery(Fishery.id, true);
        }
	}

	public void FillWithData(FisheryDTO fishery)
	{
        Fishery = fishery;
		GetText("textName").text = fishery.name;

		GetElementByName("level").SetActive(_.Model.Profile.level < fishery.level);
		GetText("descriptionText").text = fishery.level + " " + GetLockit("mapMenuLevelReqLabel");

		// Requirement items are listed only once the player's level reaches the fishery's; below
		// it only the level notice shows.
		if (_.Model.Profile.level >= fishery.level)
		{
			List<ShopItemDTO> itemList = new List<ShopItemDTO>();

			if (fishery.licences.Length > 0)
			{
				foreach (var licenceId in fishery.licences) 
				{
					itemList.Add (_.Model.ShopModel.GetItemById (licenceId));
				}
			}

			// A vehicle id of 0 means the fishery needs no vehicle.
			if(fishery.vehicle != 0)
			{
                itemList.Add (_.Model.ShopModel.GetItemById(fishery.vehicle));
			}

			// The fishery is passed as the slots' args, and RequirementsSlot reads it back as
			// args[0] for its buy and info actions.
			GetElementByName<ScrollBehaviour>("swipeItems").PopulateScroll<RequirementsSlot,ShopItemDTO>(itemList, new object[] { fishery });
		}

		int amount = 0;
		// Only levelGold counts toward the buy-in, and only when playerNeedLevel is set; a total
		// of 0 hides the buy button.
		if (fishery.playerNeedLevel)
		{
			amount += fishery.levelGold; //amountToBuyIn
		}

		if (amount > 0)
		{
			GetText("textAmountToBuyIn").text = amount.ToString();
		}
		else
		{
			GetElementByName ("btnBuyEntrance").SetActive (false);
		}
	}

	public void OnBuyInClick()
	{
		_.Endpoints.SendAndRespond<StatusDTO>(MessageType.OBTAIN_FISHERY_PASS, new object[]{Fishery.id}, false, delegate(StatusDTO dto)
		{
            // A null reply or a false status leaves the player at the current fishery.
            if (dto != null && dto.status)
            {
                _.GetSystem<FisherySystem> ().ChangeFishery (Fishery.id, true);
            }
        });
    }
}
