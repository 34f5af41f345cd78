/*
 * Populates the main categories like its base class, but drops any category whose id equals the
 * same-length prefix of the club-strength buff's backpack id.
 */
using System.Linq;

public class ShopMainCategories : StorageMainCategories {
    public override void Init(ShopDTO storageModel, StorageSystem currentStorage)
    {
        GetComponent<ScrollBehaviour>().PopulateScroll<ShopMainCategory, ShopCategoryDTO>(storageModel.maincats.Where((t) => t.id != BuffTypeExtension.GetIdForBackpack(BuffType.clubStrength).Substring(0, t.id.Length)), new object[] { currentStorage });
    }
}
