/*
 * Keeps a main-screen icon in step with the item last equipped for its configured subcategory, and
 * serves as the backpack item that opens the backpack on that item type. The icon refreshes when
 * it is enabled, when it starts, and whenever the profile or fishing mode changes, through static
 * event subscriptions that OnDestroy removes.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentIcon : WindowElement, BackpackItem
{
	public SubCategory subCategory;

	void BackpackItem.OpenBackpack(BackpackSystem backpackSystem, ShopModel storageModel)
	{
		// The shop category id depends on the current fishing mode, and the subcategory id is
		// appended to it to form the key for the item list.
		string shopCategoryIdByFishingMode = storageModel.GetShopCategoryIdByFishingMode(ProfileModel.currentFishingMode);
		ShopCategoryDTO shopMainCatById = storageModel.GetShopMainCatById(shopCategoryIdByFishingMode);
		backpackSystem.openStorageSubcategories(shopMainCatById.subcats, shopMainCatById.name);
		// With None, only the subcategory list is opened.
		if (this.subCategory != SubCategory.None)
		{
			string subCategoryByEditorCategory = _.Model.ShopModel.GetSubCategoryByEditorCategory(this.subCategory);
			backpackSystem.openItemList(shopCategoryIdByFishingMode + subCategoryByEditorCategory, true);
		}
	}

	private void OnEnable()
	{
		updateIcon();
	}

	private void OnDestroy()
	{
		PlayerProfileSystem.OnProfileChanged -= new PlayerProfileSystem.ProfileChanged(updateIcon);
		PlayerProfileSystem.onFishingModeChanged -= new PlayerProfileSystem.ChangedFishingMode(updateIcon);
	}

	private void Start()
	{
		PlayerProfileSystem.OnProfileChanged += new PlayerProfileSystem.ProfileChanged(updateIcon);
		PlayerProfileSystem.onFishingModeChanged += new PlayerProfileSystem.ChangedFishingMode(updateIcon);
		updateIcon();
	}

	private void updateIcon()
	{
		GameObject elementByName = GetElementByName("icon", false);
		ShopItemDTO shopItemDTO = _.Model.ProfileModel.lastEqByItemType(this.subCategory.ToString());
		if (shopItemDTO != null)
		{
			elementByName.transform.parent.gameObject.SetActive(true);
			_.TextureManager.SetTexture(elementByName, shopItemDTO.img_url);
		}
		else
		{
			elementByName.transform.parent.gameObject.SetActive(false);
			_.TextureManager.UnsetTexture(elementByName);
		}
	}
}
