/*
 * Fills one album slot from a FishDTO. The fish's shop entry supplies the image and name, and the
 * DTO supplies points, weight and stars. A weight at or below 0.0001 draws the fish with the gray
 * material. The click handler opens fish info for the stored shop item, so fillWithData must run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlbumFishSlot : WindowComponent {

  // assigned in unity editor
	public Material GrayFish;

	private ShopItemDTO fishItem;

	public void fillWithData(FishDTO fish) 
	{
		GetElementByName("panelLegendary").SetActive(fish.isLegendary);

		fishItem = @_.Model.FisheryModel.GetFish(fish.id, true);
		@_.TextureManager.SetTexture(GetElementByName("panelFish"), fishItem.big_img_url);
		GetElementByName<UnityEngine.UI.Text>("textName").text = fishItem.name;
		GetElementByName<UnityEngine.UI.Text>("textPoints").text = fish.pointsEarned + "/" + fish.pointsLimit;

		// double.Parse uses the invariant culture and throws if weight is not a number.
		double weight = double.Parse(fish.weight, System.Globalization.CultureInfo.InvariantCulture);
		GetElementByName<UnityEngine.UI.Text>("textWeight").text = WeightUtil.getWeightStringWithMinDigits(weight);
        GetElementByName<UnityEngine.UI.Image>("panelFish").material = weight > 0.0001 ? null : GrayFish;


		GameObject panelStars = GetElementByName("panelStars");
		// Star i is lit when fish.stars >= i. With stars = 3, stars 1 to 3 are active and stars 4
		// and 5 are hidden.
		for (int i = 1; i <= 5; i++) {
			GetElementByName("panelStar" + i + "Active").SetActive(fish.stars >= i);
		}
		panelStars.SetActive(fish.stars != 0);
	}

	public void onClick(){
		GetSystem<FishInfoSystem>().showFishInfo(fishItem.id);
		
	}

}
