/*
 * Contract for objects that respond to OpenBackpack, receiving a backpack system and shop model.
 */
using UnityEngine;

public interface BackpackItem {

	void OpenBackpack(BackpackSystem backpackSystem, ShopModel shopModel);

}
