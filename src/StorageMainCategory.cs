/*
 * Main-category entry. It stores the StorageSystem from args[0], shows the name and icon, and
 * shows a discount badge only for a ShopSystem.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorageMainCategory : WindowElement, IScroll<ShopCategoryDTO> {
    StorageSystem storageSystem;
    public ShopCategoryDTO storageDTO;

    public void Init(ShopCategoryDTO storageDTO, object[] args = null, System.Action callback=null) {
        this.storageDTO = storageDTO;
        if (args != null) {
            storageSystem = (StorageSystem)args[0];
        } else {
            Debug.LogError("Storage system not passed as argument!");
        }

        GetElementByName<Text>("textName").GetComponent<Text>().text = storageDTO.name;

        // With zero or one subcategory, the "more" panel is hidden.
        if (storageDTO.subcats.Length <= 1){
            GetElementByName("panelMore").SetActive(false);
        }

        GameObject icon = GetElementByName("icon");
        _.TextureManager.SetTexture(icon, storageDTO.mobileImg);
       
        if (args != null && args[0] is ShopSystem)
        {
            GameObject discPanel = GetElementByName("panelPromoDiscount");
            int disc = _.Model.ShopModel.GetPromotionValue(storageDTO.items);

            discPanel.SetActive(disc > 0);
            if(disc > 0)
            {
                GetElementByName<Text>("_textDiscount").text = "-" + disc + "%";
            }
        }
    }

    public void onCategoryClick() {
        // A single subcategory opens its item list directly. Any other count, including zero,
        // opens the subcategory list.
        if (storageDTO.subcats.Length == 1) {
            storageSystem.openStorageItemList(storageDTO.subcats[0]);
        } else {
            storageSystem.openStorageSubcategories(storageDTO.subcats, storageDTO.name);
        }
    }
}
