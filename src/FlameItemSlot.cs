using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// fillWithData and the click handlers read item data through this ItemComponent.
/// </summary>
[RequireComponent(typeof(ItemComponent))]
public class FlameItemSlot : WindowComponent,
	IScroll<ShopItemDTO> {

	bool notEnoughLevel;
	ItemComponent itemCmp;

	public void fillWithData(ShopItemDTO item, object[] args = null, System.Action callback = null) {
		itemCmp = GetComponent<ItemComponent>();
		itemCmp.itemDTO = item;

		getElementByName("panelShopPromoDiscount").SetActive(item.hasDiscount);
		getElementByName("oldPricePanel").SetActive(item.hasDiscount);

		// When the player's level is too low, the padlock stays visible with the required level,
		// and buy and info show a message instead.
		if (@_.Model.Profile.level < item.reqLevel) {
			GetElementByName<UnityEngine.UI.Text>("textLevel").text = item.reqLevel.ToString();
			notEnoughLevel = true;
		} else {
			getElementByName("panelPadlock").SetActive(false);
		}

		Currency currency = item.GetDiscountedCurrency();
		GetElementByName<UnityEngine.UI.Text>("textGems").text =
			currency.value(item).shorten();
		GetElementByName<UnityEngine.UI.Text>("textOldPrice").text =
			currency.oldValue(item).shorten();

		GetElementByName<UnityEngine.UI.Image>("panelGoldIcon").sprite = currency.sprite;
		
		@_.textureManager.SetTexture(GetElementByName<UnityEngine.UI.Image>("icon"), item.img_url);

		// The second argument lets the label be absent. The null check covers both a missing label
		// and missing promotion data.
		UnityEngine.UI.Text discount = getText("_textDiscount", true);
		if(discount != null && item.promotionData != null) {
		  discount.text = "-"+item.promotionData.discount+"%";
		}
	}

	public void onBuyClick(BuyButtonComponent buyCmp) {
		// The currency is set before the level check, so it is updated even when the purchase is
		// refused.
		buyCmp.editorCurrency = itemCmp.itemDTO.GetDiscountedCurrency().getEditorCurrency();
		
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
			GetSystem<ShopSystem>().openItemInfo(itemCmp.itemDTO, contextInfo);
		}
	}

	void showNotEnoughLevel() {
		MessageSmallWindow mw = @_._WindowsManager.OpenWindow<MessageSmallWindow>();
		LockitSystem l = GetSystem<LockitSystem>();
		string mess = l.getLockit("facepalmContentnotEnoughLevel");
		string txt = l.getLockit("reqLevelText");
		// The message joins two lockit texts with the required level, for example "...\nRequired
		// level 12".
		mw.init(mess + "\n" + txt + " " + itemCmp.itemDTO.reqLevel);
	}

}
