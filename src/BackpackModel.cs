/*
 * Shop model for the backpack, reading its storage data from _.Model.Backpack.
 */
using ShopDTONamespace;
using UnityEngine;

public class BackpackModel : ShopModel {

	public bool IsDirty = true;
	
	public override ShopDTO GetStorageModel() {
		return _.Model.Backpack;
	}
}
