/*
 * Groups shop item types into equipment kinds, each tied to a shop subcategory id and a LastEq
 * profile field. Lookups scan EQUIPMENTS in its list order, so the first kind that lists a type
 * wins.
 */
using System.Collections.Generic;
using System;
using System.Linq;

public class Equipment {
	/// <summary>
	/// One kind can cover several item types; rod, seaRod and spinning all map to ROD.
	/// </summary>
	public static readonly Equipment ROD = new Equipment(new List<string> { ItemType.ROD, ItemType.SEA_ROD, ItemType.SPINNING }, "sc1", LastEq.lastRod);
	public static readonly Equipment LINE = new Equipment(new List<string> { ItemType.LINE }, "sc2", LastEq.lastLine);
	public static readonly Equipment SEA_LINE = new Equipment(new List<string> { ItemType.SEA_LINE }, "sc3", LastEq.lastLine);
	public static readonly Equipment HOOK = new Equipment(new List<string> { ItemType.HOOK, ItemType.SEA_HOOK }, "sc3", LastEq.lastHook);
	public static readonly Equipment REEL = new Equipment(new List<string> { ItemType.REEL, ItemType.SEA_REEL }, "sc2", LastEq.lastReel);
	public static readonly Equipment BAIT = new Equipment(new List<string> { ItemType.BAIT }, "sc4", LastEq.lastBait);
	public static readonly Equipment LURE = new Equipment(new List<string> { ItemType.LURE, ItemType.SEA_LURE }, "sc4", LastEq.lastLure);
	
	/// <summary>
	/// Declared after the instances so static initialization sees them filled; its order also sets
	/// the result order of getEqItemTypes.
	/// </summary>
	public static readonly List<Equipment> EQUIPMENTS = new List<Equipment>{ ROD, LINE, HOOK, REEL, LURE, BAIT, SEA_LINE};

	public List<string> itemTypes;
	public LastEq profileField;

	readonly string subCategoryId;

	private Equipment(List<string> itemTypes, string subCategoryId, LastEq profileField) {
		this.subCategoryId = subCategoryId;
		this.itemTypes = itemTypes;
		this.profileField = profileField;
	}

	internal static Equipment TypeOfItem(ShopItemDTO itemDTO) {
		// Returns null for item types outside every kind, such as licence or vehicle.
		if (EQUIPMENTS.Any(t => t.itemTypes.Any(k => k == itemDTO.type))) {
			return EQUIPMENTS.First(t => t.itemTypes.Any(k => k == itemDTO.type));
		} else {
			return null;
		}
	}

	public static List<string> getEqItemTypes() {
		List<string> ret = new List<string>();
		foreach (var item in EQUIPMENTS) {
			ret = ret.Concat(item.itemTypes).ToList();
		}
		return ret;
	}

	public static string GetSubCategoryByItemType(string itemType) {
		// Outside normal fishing mode a plain line is looked up as a sea line, so line yields sc3
		// rather than sc2.
		if (itemType == ItemType.LINE && !ProfileModel.currentFishingMode.Equals(FishingMode.NORMAL))
			itemType = ItemType.SEA_LINE;
		foreach (Equipment equipment in EQUIPMENTS) {
			if (equipment.itemTypes.Contains(itemType)) return equipment.subCategoryId;
		}
		return null;
	}

	public override string ToString() {
		// Lists the types comma-joined; the unseeded Aggregate works because every kind has at
		// least one type.
		return "eq: " + subCategoryId + ", item types: (" + itemTypes.Aggregate((t, y) => t + ", " + y) + "), profile field: " + profileField;
	}
}

public class ItemType {
	public const string ROD = "rod";
	public const string SEA_ROD = "seaRod";
	public const string SPINNING = "spinning";
	public const string LINE = "line";
	public const string SEA_LINE = "seaLine";
	public const string BAIT = "bait";
	public const string HOOK = "hook";
	public const string REEL = "reel";
	public const string SEA_REEL = "seaReel";
	public const string LURE = "lure";
	public const string SEA_LURE = "seaLure";
	public const string SEA_HOOK = "seaHook";
	public const string LICENCE = "licence";
	public const string VEHICLE = "vehicle";
}
