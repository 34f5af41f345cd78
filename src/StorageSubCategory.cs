/*
 * Subcategory entry. Init stores the DTO and the StorageSystem from args[0] and shows the name. A
 * click asks that system to open the subcategory's item list.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorageSubCategory : WindowElement, IScroll<ShopSubCategoryDTO> {
    StorageSystem storageSystem;
    ShopSubCategoryDTO subcategoryDTO;

    public void Init(ShopSubCategoryDTO subcategoryDTO, object[] args = null, System.Action callback=null) {
        this.subcategoryDTO = subcategoryDTO;

        if (args != null) {
            storageSystem = (StorageSystem)args[0];
        } else {
            Debug.LogError("Storage system not passed as argument!");
        }
        
        GetElementByName<Text>("textName").GetComponent<Text>().text = subcategoryDTO.name;
    }

    public void onSubCategoryClick() {
        // Relies on Init having received the StorageSystem in args[0].
        storageSystem.openStorageItemList(subcategoryDTO);
    }
}
