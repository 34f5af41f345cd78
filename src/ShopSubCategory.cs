/*
 * Shop subcategory entry that adds nothing to StorageSubCategory.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSubCategory : StorageSubCategory {}
