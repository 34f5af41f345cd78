/*
 * Popup that lists the flame promotion items with a countdown. It subscribes to shop promotion
 * updates, refreshes the timer on each one, and closes itself once the promotion is no longer
 * active.
 */
using UnityEngine.UI;
using UnityEngine;

public class FlamePopupWindow : WindowComponent {
	Text timer;

	public void Init(FlamePromotionDTO promoData) {
		LockitSystem ls = GetSystem<LockitSystem>();
		GetElementByName<Text>("textPromotion").text = ls.GetLockit("shopBtnPromoLabel").ToUpper();
		timer = GetElementByName<Text>("textTimer");

		GetComponent<ScrollBehaviour>().PopulateScroll<FlameItemSlot, ShopItemDTO>(promoData.items);
		// The handler is removed in OnDestroy, so a closed popup gets no further timer updates.
		PromotionsSystem.onShopPromoUpdate += updateTimer;
		// Called once directly, so the timer shows (or the window closes) without waiting for the
		// first update event.
		updateTimer(@_.Model.ShopPromotion);
	}

	void updateTimer(ShopPromotionModel sm) {
		if (!sm.Active) {
			_.WindowsManager.CloseWindow<FlamePopupWindow>();
			return;
		}
		timer.text = Util.timestampToString((int)sm.RemainingTime);
	}

	void OnDestroy() {
		PromotionsSystem.onShopPromoUpdate -= updateTimer;
	}
}
