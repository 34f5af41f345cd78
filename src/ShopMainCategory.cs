/*
 * A shop main-category entry that inherits everything from StorageMainCategory.
 */
using UnityEngine.UI;

public class ShopMainCategory : StorageMainCategory {}
