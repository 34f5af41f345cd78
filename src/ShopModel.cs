/*
 * Answers shop queries against _.InitialData.shop through GetStorageModel, which throws when
 * initial data is missing. It also keeps a shop-wide promotion summary, which UpdatePromotions
 * recomputes from a given ShopDTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ShopModel {
	/// <summary>
	/// Highest promo discount found by the last UpdatePromotions call.
	/// </summary>
	public int PromotionValue;
	public bool PromotionForAll;

	public ShopModel() {
	}

	public string GetSubCategoryByEditorCategory(SubCategory subCat) {
		return Equipment.GetSubCategoryByItemType(subCat.ToString());
	}
	
	public ShopItemDTO GetRandomItem() {
		return GetStorageModel().Items.Random();
	}
	
	public ShopItemDTO GetItemById(int id) {
		return GetStorageModel().Items[id];
	}

	/// <summary>
	/// Quickcatch and strength, xp and sonar map to fixed subcategories in any mode. Food and chum
	/// depend on ProfileModel.currentFishingMode, which must be set first. Example: chum in
	/// SPINNING gives "mc2sc7", while any other non-normal mode uses "mc3". Other types give null.
	/// </summary>
	public string GetBuffSubCat(BuffType type) {
		if (type == BuffType.quickcatch) {
			return "mc1sc7";
		}
		else if (type == BuffType.strength || type == BuffType.xp || type == BuffType.sonar) {
			return "mc5sc1";
		}
		else {
			if (ProfileModel.currentFishingMode.Equals(FishingMode.NORMAL)) {
				if (type == BuffType.food) {
					return "mc1sc5";
				}
				else if (type == BuffType.chum) {
					return "mc1sc8";
				}
				else {
					return null;
				}
			}
			else {
				string subcatstr = ProfileModel.currentFishingMode.Equals(FishingMode.SPINNING) ? "mc2" : "mc3";
				if (type == BuffType.food) {
					return subcatstr + "sc5";
				}
				else if (type == BuffType.chum) {
					return subcatstr + "sc7";
				}
				else {
					return null;
				}
			}
		}
	}

	public ShopSubCategoryDTO GetShopSubCatById(string id) {
		return GetStorageModel().maincats.SelectMany(mainCat => mainCat.subcats).FirstOrDefault(subCat => subCat.id == id);
	}

	public ShopCategoryDTO GetShopMainCatById(string id) {
		return GetStorageModel().maincats.FirstOrDefault(mainCat => mainCat.id == id);
	}

	public string GetShopCategoryIdByFishingMode(FishingMode fishingMode) {
		return FishingMode.mainCategories[fishingMode];
	}

	/// <summary>
	/// Virtual, so subclasses can supply a different ShopDTO.
	/// </summary>
	public virtual ShopDTO GetStorageModel() {
		if (_.InitialData == null) {
			throw new Exception("Initial  data is null.");
		}
		return _.InitialData.shop;
	}

	public bool CanUseInFishingMode(ShopItemDTO item, FishingMode mode) {
		// An item fits a mode when its fishType contains mode.mode.
		return item.fishType.Contains(mode.mode);
	}

	public bool IsItemPermanentlyBought(ShopItemDTO item) {
		// Reads _.InitialData.shop directly. The item must be in the backpack, and a category of
		// its type must be flagged backpackSingle.
		return item.inBackpack && _.InitialData.shop.categories.Any(categoryInfo => item.type == categoryInfo.type && categoryInfo.backpackSingle);
	}

	public int GetPromotionValue(IEnumerable<int> itemIds) {
		// Example: promo items at 10 and 20 and a non-promo item at 30 give 20. An empty list, or
		// one with no promo items, gives 0.
		int maxDiscount = 0;
		foreach (int id in itemIds) {
			ShopItemDTO item = GetItemById(id);
			if (item.HasPromo() && item.Discount > maxDiscount) {
				maxDiscount = item.Discount;
			}
		}
		return maxDiscount;
	}

	public void UpdatePromotions(ShopDTO shop) {
		PromotionValue = 0;
		// Starts true and is cleared by the first item that has no promo and the same gold worth
		// under both Worth flags; an empty shop leaves it true.
		PromotionForAll = true;
		foreach (ShopCategoryDTO mainCat in shop.maincats) {
			foreach (int itemId in mainCat.items) {
				// An item listed under several main categories is checked once per category, which
				// does not change either result.
				ShopItemDTO item = shop.Items[itemId];
				if (item.HasPromo() && item.Discount > PromotionValue) {
					PromotionValue = item.Discount;
				}
				PromotionForAll = PromotionForAll && (item.HasPromo() || item.Worth(Currency.Gold, true) != item.Worth(Currency.Gold, false));
			}
		}
	}
}
