/// <summary>
/// Shop variant of StorageSubCategories with no members of its own.
/// </summary>
public class ShopSubCategories : StorageSubCategories
{ }
