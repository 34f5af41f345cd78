/// <summary>
/// Fills its ScrollBehaviour with one ShopSubCategory per given subcategory, passing currentStorage
/// as args[0], then sets the title text.
/// </summary>
public class StorageSubCategories : WindowComponent {
    public void fillWithDTO(ShopSubCategoryDTO[] subcats, StorageSystem currentStorage, string title) {
        ScrollBehaviour sb = GetComponent<ScrollBehaviour>();
        sb.PopulateScroll<ShopSubCategory, ShopSubCategoryDTO>(subcats, new object[] { currentStorage });
        GetElementByName<UnityEngine.UI.Text>("textCategoryName").text = title;
    }
}
