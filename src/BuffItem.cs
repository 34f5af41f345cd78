/*
 * Wraps a buff type as a backpack item; opening it lists that buff's backpack items.
 */
using Assets.Scripts.Shop;

public class BuffItem : BackpackItem {
	internal BuffType type;

	public BuffItem(BuffType type) {
		this.type = type;
	}

	/// <summary>
	/// Explicit interface implementation, so it's callable only through a BackpackItem reference.
	/// </summary>
	void BackpackItem.OpenBackpack(BackpackSystem backpackSystem, ShopModel storageModel) {
		backpackSystem.openItemList(type.GetIdForBackpack(), false);
	}
}
