/*
 * Shown after a purchase. It displays the bought message and a use button, except for vehicle,
 * magazine and wzmacniacz items. Using the item closes the window.
 */
using UnityEngine.UI;

public class ShopItemBoughtInfo : WindowComponent
{
    ShopItemDTO itemDTO;

    public void fillWithData(ShopItemDTO itemDTO)
    {
        this.itemDTO = itemDTO;

        GetElementByName<Text>("msgText").text = GetLockit("itemBought");

        GetElementByName("btnUse").SetActive(!(this.itemDTO.type == "vehicle" || this.itemDTO.type == "magazine" || itemDTO.type == "wzmacniacz"));
    }

    public void useItem()
    {
        _.GetSystem<PlayerProfileSystem>().UseItem(itemDTO, false);

        onBackClick();
    }
}
