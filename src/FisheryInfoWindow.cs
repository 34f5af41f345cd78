/*
 * Fills an info window from a FisheryInfoDTO and, on its button, either switches to that fishery
 * or opens its requirements. fillWithData must run first, because onBtnClick works only from the
 * fisheryId it stores.
 */
using BRARIMEX;
using UnityEngine;
using UnityEngine.UI;

public class FisheryInfoWindow : WindowComponent
{
	public void fillWithData(FisheryInfoDTO resp)
	{
		fisheryId = resp.fishery.id;
		_.TextureManager.SetTexture(GetElementByName("fisheryImg"), resp.fishery.img_url);
		GetElementByName<Text>("textFisheryName").text = resp.fishery.name;
		// Shows the localized label followed by current/total, so 3 of 10 points reads as the
		// label then ": 3/10".
		GetText("textStat").text = GetLockit("str.points") + ": "
			+ resp.points.current
			+ "/"
			+ resp.points.total;

		var fishScroll = GetComponent<ScrollBehaviour>();
		fishScroll.PopulateScroll<FishInfoSlot, FishDTO>(resp.fish, null);
		GetElementByName<ScrollRect>("swipe").normalizedPosition = Vector2.zero;

		// Exactly one prompt stays visible: the entry text for a fishery open to the player, the
		// requirements text otherwise.
		if (resp.fishery.activeForPlayer)
		{
			GetElementByName("textCheckRequirements").SetActive(false);
		}
		else
		{
			GetElementByName("textEnter").SetActive(false);
		}
	}

    public void onBtnClick()
	{	
		// Re-reads the fishery from the model, so the choice uses its latest activeForPlayer
		// rather than the DTO that was shown.
		FisheryDTO fishery = _.Model.FisheryModel.GetFishery(fisheryId);
        _.Model.Profile.currentFisheryId = fisheryId;
		if (fishery.activeForPlayer)
		{
			_.GetSystem<FisherySystem>().ChangeFishery(fisheryId, true);
		}
		else
		{
			_.GetSystem<FisherySystem>().openFisheryRequirements(fishery);
		}
	}
	private int fisheryId;

    public int ID
    {
        get { return fisheryId;  }
    }
}
