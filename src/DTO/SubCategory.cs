/// <summary>
/// Equipment subcategory of a main-screen icon, named by item type (ToString gives the type);
/// None opens only the subcategory list.
/// </summary>
public enum SubCategory
{
	None,
	rod,
	line,
	hook,
	reel,
	bait,
	lure
}
