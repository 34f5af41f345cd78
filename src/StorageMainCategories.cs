/// <summary>
/// Fills its ScrollBehaviour with one StorageMainCategory per main category, passing currentStorage
/// to each as args[0].
/// </summary>
public class StorageMainCategories : WindowComponent
{
    public virtual void Init(ShopDTO storageModel, StorageSystem currentStorage)
    {
        ScrollBehaviour sb = GetComponent<ScrollBehaviour>();
        sb.PopulateScroll<StorageMainCategory, ShopCategoryDTO>(storageModel.maincats, new object[] { currentStorage });
    }
}
