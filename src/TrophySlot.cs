/*
 * One trophy slot in a scroll list. Init unpacks the scroll args, a bool for button visibility
 * followed by the candidate CaughtFishDTO, and calls fill to show the stored trophy or the
 * empty-slot prompt. setNewFish shows the candidate fish. onAddedTrophy then hides the set buttons
 * in the other windows and asks TrophiesSystem to store the fish at this slot's position.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrophySlot : WindowElement, IScroll<TrophyDTO>
{
	public int heightWithButton;
	public int heightWithoutButton;

	CaughtFishDTO fishToSaveAsTrophy;

	public void Init(TrophyDTO trophy = null, object[] args = null, System.Action callback = null)
	{
		// Null or empty args fill the slot with the button hidden. args[0] must be a bool, and
		// args[1], when present, is the fish that setNewFish needs.
		if (args == null)
		{
			fill(trophy);
		}
		else if (args.Length >= 1)
		{
			fill(trophy, (bool)args[0]);
			if (args.Length > 1)
			{
				fishToSaveAsTrophy = (CaughtFishDTO)args[1];
			}
		}

		else
		{
			fill(trophy);
		}
	}

	public void fill(TrophyDTO trophy = null, bool buttonVisible = false)
	{
		// For an empty slot only the confirm text changes. The image and the fish texts keep
		// whatever they showed before.
		if (trophy != null)
		{
			GetElementByName<UnityEngine.UI.Image>("panelFishImage").enabled = true;
			_.TextureManager.SetTexture(GetElementByName("panelFishImage"), trophy.fish.big_img_url);
			GetElementByName<UnityEngine.UI.Text>("textConfirm").text = GetLockit("trophyReplace");
			GetElementByName<UnityEngine.UI.Text>("textFishName").text = trophy.fish.name;
			GetElementByName<UnityEngine.UI.Text>("textFishWeight").text = WeightUtil.GetWeightString(trophy.weight);
		}
		else
		{
			GetElementByName<UnityEngine.UI.Text>("textConfirm").text = GetLockit("trophyNew");
		}
		
		GetElementByName("btnSetFish").SetActive(buttonVisible);
		
		// GetComponentsInChildren includes this object, so the slot and every child LayoutElement
		// get the same height for the button state.
		LayoutElement[] components = transform.GetComponentsInChildren<LayoutElement>();
		foreach (LayoutElement item in components)
		{
			item.preferredHeight = buttonVisible ? heightWithButton : heightWithoutButton;
		}
	}

	public void setNewFish()
	{
		// fishToSaveAsTrophy must have come through Init's args, or this line has no fish to read.
		ShopItemDTO fish = _.Model.FisheryModel.GetFish(fishToSaveAsTrophy.fishId, true);
		GetElementByName<UnityEngine.UI.Image>("panelFishImage").enabled = true;
		_.TextureManager.SetTexture(GetElementByName("panelFishImage"), fish.big_img_url);
		GetElementByName<UnityEngine.UI.Text>("textFishName").text = fish.name;
		GetElementByName<UnityEngine.UI.Text>("textFishWeight").text = WeightUtil.GetWeightString(fishToSaveAsTrophy.fishWeight);

		onAddedTrophy();
	}

	public void onAddedTrophy()
	{
		// The TrophiesAlone window is expected to be open here, while OutcomeWindow is notified
		// only when it exists.
		_.WindowsManager.GetWindow<TrophiesAlone>().OnAddedTrophy();
		
		if (_.WindowsManager.GetWindow<OutcomeWindow>() != null)
		{
			_.WindowsManager.GetWindow<OutcomeWindow>().OnAddedTrophy();
		}
		
		// The slot's position among its siblings in the scroll content is sent as the trophy
		// index.
		_.GetSystem<TrophiesSystem>().AddTrophy(fishToSaveAsTrophy, transform.GetSiblingIndex());
	}

	public void hideButton()
	{
		GetElementByName("btnSetFish").SetActive(false);
	}
}
