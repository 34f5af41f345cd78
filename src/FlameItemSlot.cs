/*
 * One item in the flame promotion scroll. Init binds the ShopItemDTO to the ItemComponent, shows
 * the discount, prices and level lock, and records whether the player's level is too low. The buy
 * and info handlers both check that flag first. When it is set, they show a required-level message
 * instead of buying or opening item info.
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(ItemComponent))]
public class FlameItemSlot : WindowElement,
	IScroll<ShopItemDTO> {

	bool notEnoughLevel;
	ItemComponent itemCmp;

	public void Init(ShopItemDTO item, object[] args = null, System.Action callback = null) {
		itemCmp = GetComponent<ItemComponent>();
		itemCmp.ItemDTO = item;

		GetElementByName("panelShopPromoDiscount").SetActive(item.hasDiscount);
		GetElementByName("oldPricePanel").SetActive(item.hasDiscount);

		// Below the required level, the padlock stays visible and shows the required level.
		// Otherwise the padlock is hidden and textLevel is left unchanged.
		if (@_.Model.Profile.level < item.reqLevel) {
			GetElementByName<UnityEngine.UI.Text>("textLevel").text = item.reqLevel.ToString();
			notEnoughLevel = true;
		} else {
			GetElementByName("panelPadlock").SetActive(false);
		}

		Currency currency = item.GetDiscountedCurrency();
		// Worth with true is shown as the current price and Worth with false as the old price,
		// both in the discounted currency.
		GetElementByName<UnityEngine.UI.Text>("textGems").text =
			item.Worth(currency, true).Shorten();
		GetElementByName<UnityEngine.UI.Text>("textOldPrice").text =
			item.Worth(currency, false).Shorten();

		GetElementByName<UnityEngine.UI.Image>("panelGoldIcon").sprite = currency.GetSprite();
		
		_.TextureManager.SetTexture(GetElementByName<UnityEngine.UI.Image>("icon"), item.img_url);

		// The discount text element is optional. Its label, e.g. "-25%" for a discount of 25, is
		// set only when both the element and the promotion data exist.
		UnityEngine.UI.Text discount = GetText("_textDiscount", true);
		if(discount != null && item.promotionData != null) {
		  discount.text = "-"+item.promotionData.discount+"%";
		}
	}

	public void onBuyClick(BuyButtonComponent buyCmp) {
		// The currency is set on the buy component before the level check, so it is updated even
		// when the purchase is refused.
		buyCmp.editorCurrency = itemCmp.ItemDTO.GetDiscountedCurrency().GetEditorCurrency();
		
		if (notEnoughLevel) {
			showNotEnoughLevel();
		} else {
			buyCmp.buy(null, false);
		}
	}

	public void onInfoClick() {
		if (notEnoughLevel) {
			showNotEnoughLevel();
		} else {
			var contextInfo = new ItemContextInfo();
			GetSystem<ShopSystem>().OpenItemInfo(itemCmp.ItemDTO, contextInfo);
		}
	}

	void showNotEnoughLevel() {
		MessageSmallWindow mw = _.WindowsManager.OpenWindow<MessageSmallWindow>();
		LockitSystem l = GetSystem<LockitSystem>();
		string mess = l.GetLockit("facepalmContentnotEnoughLevel");
		string txt = l.GetLockit("reqLevelText");
		mw.Init(mess + "\n" + txt + " " + itemCmp.ItemDTO.reqLevel);
	}

}
