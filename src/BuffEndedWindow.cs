/*
 * Shows the window for a buff item that has run out. The text is a localized end message with the
 * item name in it. Exactly one of three panels becomes visible: one to use another from the
 * backpack, one to only confirm, or one to buy again at a shown price. init must run first,
 * because it stores the item and the backpack flag that both click handlers read.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ItemComponent))]
public class BuffEndedWindow : WindowComponent
{
    private ShopItemDTO Item;
    private bool IsInBackpack;

    public void init(ShopItemDTO item, bool isInBackpack)
    {
		GetComponent<ItemComponent>().ItemDTO = item;
        IsInBackpack = isInBackpack;
        // The lockit key is the item type with "ItemEndMsg" appended, and "seaFood" shares the
        // food text. For example, a "net" item reads "netItemEndMsg", with "{itemName}" replaced
        // by the item's name.
        GetText("msgText").text = GetLockit((item.type == "seaFood" ? "food" : item.type) + "ItemEndMsg").Replace("{itemName}", item.name);
        
		Item = item;
        
		GameObject buyBtn = GetElementByName("buyPanel", false);
		GameObject confirmPanel = GetElementByName("confirmPanel", false);
		GameObject usePanel = GetElementByName("usePanel", false);

		// All three panels start hidden so that only the branch below decides which one shows.
		buyBtn.SetActive(false);
		confirmPanel.SetActive(false);
		usePanel.SetActive(false);

		if(isInBackpack)
		{
			usePanel.SetActive(true);
		}
		else if (!item.inShop || (item.Worth(Currency.Gems, true) > 0 && !_.Model.Profile.gemsAvailable))
		{
			// Confirm-only is used when the item can't be bought in the shop, or when it costs
			// gems while the profile has no gems available.
			confirmPanel.SetActive(true);
		}
		else
		{
            buyBtn.SetActive(true);
            GameObject goldIcon = GetElementByName("goldIcon", false);
			goldIcon.SetActive(false);
			GameObject silverIcon = GetElementByName("silverIcon", false);
			silverIcon.SetActive(false);
			GameObject gemsIcon = GetElementByName("gemsIcon", false);
			gemsIcon.SetActive(false);

			Text price = GetElementByName<Text>("priceText", false);
			// The price uses the first currency with a positive worth, checked in the order gems,
			// gold, silver. If none is positive, no icon shows and the price text is left
			// unchanged.
			if(item.Worth(Currency.Gems, true) > 0)
			{
				gemsIcon.SetActive(true);
				price.text = item.Worth(Currency.Gems, true).Shorten();
			}
			else if(item.Worth(Currency.Gold, true) > 0)
			{
				goldIcon.SetActive(true);
				price.text = item.Worth(Currency.Gold, true).Shorten();
			}
			else if(item.Worth(Currency.Silver, true) > 0)
			{
				silverIcon.SetActive(true);
				price.text = item.Worth(Currency.Silver, true).Shorten();
			}
		}
    }

	public void onUseClicked(BuyButtonComponent buyBtn)
	{
        // The window closes before the buffs system is asked to use the item again, and the system
        // is told where the item came from.
        onBackClick();
		_.GetSystem<BuffsSystem>().onUseAgainClicked(buyBtn, IsInBackpack);
	}

    public void onCloseAndCheck()
    {
        onCloseClick();
        // When a licence runs out, closing the window also calls ChangeFishery(1, false) on the
        // fishery system.
        if (Item.type.Equals("licence"))
        {
            _.GetSystem<FisherySystem>().ChangeFishery(1, false);
        }
    }
}
