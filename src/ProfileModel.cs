/*
 * Ties the player's last-used equipment slots in _.Model.Profile to the static current fishing
 * mode. Equipment.EQUIPMENTS maps item types to profile fields, and ShopModel.CanUseInFishingMode
 * tests whether an item fits a mode. setFishingMode must run before adaptEqs does anything.
 */
using System.Linq;

public class ProfileModel {

	public PlayerStatsDTO Stats;

	/// <summary>
	/// Static, so it is shared by every instance and also read by ShopModel.GetBuffSubCat.
	/// </summary>
	public static FishingMode currentFishingMode = null;

	public ProfileModel(){
	}

	public ShopItemDTO lastEqByItemType(string itemType) {
		if (_.Model.Profile == null) {
			return null;
		}
		// The first equipment whose itemTypes contains the type wins, and an unmapped type gives
		// null.
		Equipment equi = Equipment.EQUIPMENTS.FirstOrDefault(e => e.itemTypes.Contains(itemType));
		return equi == null ? null : _.Model.Profile.getLastEq(equi.profileField);
	}

	/// <summary>
	/// Returns false when there is no profile or the item's type maps to no equipment slot.
	/// </summary>
	public bool setLastEq(ShopItemDTO eqItem) {
		if (_.Model.Profile == null) {
			return false;
		}
		Equipment equi = Equipment.EQUIPMENTS.FirstOrDefault(e => e.itemTypes.Contains(eqItem.type));
		if (equi != null) {
			_.Model.Profile.setLastEq(equi.profileField, eqItem);
			return true;
		} else {
			return false;
		}
	}

	public void adaptEqs() {
		if (currentFishingMode == null || _.Model.Profile == null) {
			return;
		}
		foreach (Equipment equi in Equipment.EQUIPMENTS) {
			ShopItemDTO eqLast = _.Model.Profile.getLastEq(equi.profileField);
			// Clears each slot whose item is not allowed in the current mode.
			if (eqLast != null && !_.Model.ShopModel.CanUseInFishingMode(eqLast, currentFishingMode)) {
				_.Model.Profile.setLastEq(equi.profileField, null);
				if (equi == Equipment.BAIT || equi == Equipment.LURE) {
					// Clearing bait or lure also resets lastParametersForMagicItems to 0.
					_.Model.Profile.lastParametersForMagicItems = 0;
				}
			}
		}
	}

	public bool isEqConsistentWithMode() {
		// Returns false when getFishinModeByEquipment returns null.
		FishingMode eqMode = _.Model.ProfileModel.getFishinModeByEquipment();
		return eqMode != null && eqMode.Equals(currentFishingMode);
	}

	public void setFishingMode(string fishingMode) {
		currentFishingMode = FishingMode.getByString(fishingMode);
	}

	/// <summary>
	/// The first filled slot in EQUIPMENTS order decides, taking the first mode in
	/// MODES_BY_PRIORITY that the item allows. An item that fits no mode passes control to the next
	/// slot.
	/// </summary>
	public FishingMode getFishinModeByEquipment() {
		if (_.Model.Profile == null) {
			return null;
		}
		foreach (Equipment eq in Equipment.EQUIPMENTS) {
			ShopItemDTO eqItem = _.Model.Profile.getLastEq(eq.profileField);
			if (eqItem != null) {
				foreach (FishingMode mode in FishingMode.MODES_BY_PRIORITY) {
					if (_.Model.ShopModel.CanUseInFishingMode(eqItem, mode)) {
						return mode;
					}
				}
			}
		}
		return null;
	}

	public bool CanBuyItem(ShopItemDTO itemDTO, Currency currency) {
		// Unlike the methods above, this needs a non-null Profile. Level must be at least
		// reqLevel, then Worth(currency, true) must not exceed the balance.
		if (_.Model.Profile.level < itemDTO.reqLevel) {
			return false;
		}
		else {
			return itemDTO.Worth(currency, true) <= _.Model.Profile.GetAmount(currency);
		}
	}

    public void SetLastFishery(int fisheryId)
    {
		_.Model.Profile.lastFisheryId = fisheryId;
    }

	public bool isEqMagic() {
		// Returns true at the first equipped item with magic set.
		foreach (Equipment equipmentEnum in Equipment.EQUIPMENTS) {
			ShopItemDTO eqItemDTO = _.Model.Profile.getLastEq(equipmentEnum.profileField);
			if (eqItemDTO != null) {
				if (eqItemDTO.magic) {
					return true;
				}
			}
		}
		return false;
	}

}
