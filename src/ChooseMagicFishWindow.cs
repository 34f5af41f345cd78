/*
 * Fills a picker with slots for the last fishery's fishes that match the current fishing mode;
 * choosing one closes the window and updates the fishing mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseMagicFishWindow : WindowComponent {
	public void init(string name) {
		var nameText = GetText ("textTitle");
		nameText.text = name;

		var fishes = _.Model.FisheryModel.GetFishery (_.Model.Profile.lastFisheryId).fishes;
		foreach (var item in fishes) {
			var fish = _.Model.FisheryModel.GetFish(item.id, true);
			if (_.Model.FisheryModel.IsCorrectFishType (fish, ProfileModel.currentFishingMode)) {
				var slot = GetElementByName ("grid").AddSubWindow<ChooseMagicFishSlot> ();
				slot.InitMagic (item);
				slot.AfterFishWasSelected += onBackClick;
				slot.AfterFishWasSelected += _.GetSystem<PlayerProfileSystem> ().updateFishingMode;
			}
		}
		// A value of 1 scrolls the list to the top.
		GetElementByName<ScrollRect> ("swipe").verticalNormalizedPosition = 1;
	}
}
