/// <summary>
/// A fish picture (fishImage) with an optional weight (textWeight), filled from a shop item or a
/// short fish record (rankings, event quests, blackjack results, magazine events) or a picture and
/// a weight (the account choice), or left blank for an empty fish. With showInfo a tap (onClick)
/// opens the fish's info.
/// </summary>
public class ShowMeAFish : WindowElement
{
	private ShopItemDTO fish;
	private bool showInfo;

	/// <summary>An empty fish: no picture, no weight, no info.</summary>
	public void Init()
	{
		fish = null;
		_.TextureManager.UnsetTexture(GetElementByName("fishImage"));
		GetElementByName("textWeight").SetActive(false);
	}

	public void Init(ShopItemDTO fish, bool showInfo)
	{
		this.fish = fish;
		this.showInfo = showInfo;
		_.TextureManager.SetTexture(GetElementByName("fishImage"), fish.big_img_url);
		GetElementByName("textWeight").SetActive(false);
	}

	public void Init(LaconicFishDTO fish, bool showInfo)
	{
		Init(_.Model.FisheryModel.GetFish(fish.id), showInfo);
		GetText("textWeight").text = WeightUtil.GetWeightString(fish.weight);
		GetElementByName("textWeight").SetActive(true);
	}

	/// <summary>A fish by its picture and weight in grams (an account's best fish), with no info.</summary>
	public void Init(string imagePath, int weight)
	{
		fish = null;
		_.TextureManager.SetTexture(GetElementByName("fishImage"), imagePath);
		GetText("textWeight").text = WeightUtil.GetWeightString(weight);
		GetElementByName("textWeight").SetActive(true);
	}

	public void onClick()
	{
		if (fish != null && showInfo)
			_.GetSystem<FishInfoSystem>().ShowFishInfo(fish.id);
	}
}
