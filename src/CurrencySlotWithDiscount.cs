/*
 * Shows a price in a given currency, with an old price and a discount badge when the item has a
 * promo; the second fill shows a plain sprite and value with the badge hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencySlotWithDiscount : WindowElement
{
    public void fillWithData(ShopItemDTO itemDTO, Currency whichCurrency)
    {
        gameObject.GetElementByName<Image>("currencyImage").sprite = whichCurrency.GetSprite(); 
        
        GetText("price").text = itemDTO.Worth(whichCurrency, true).Shorten();
        gameObject.GetElementByName("discount").SetActive(itemDTO.HasPromo());
        GetText("textOldPrice").text = itemDTO.Worth(whichCurrency, false).Shorten();
    }

    public void fillWithSpriteAndValue(Sprite sprite, string value)
    {
        gameObject.GetElementByName<Image>("currencyImage").sprite = sprite; 
        
        GetText("price").text = value;
        gameObject.GetElementByName("discount").SetActive(false);
    }
}
