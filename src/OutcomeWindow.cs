/// <summary>
/// The caught fish after fishing (FishingSystem): its picture, name and weight and the records it
/// set. btnMakeTrophy opens the trophies to keep it (TrophiesSystem.getMyTrophies); once kept
/// (TrophySlot tells it), the button hides.
/// </summary>
public class OutcomeWindow : WindowComponent
{
	private CaughtFishDTO fish;

	public void fill(CaughtFishDTO fish)
	{
		this.fish = fish;
		_.TextureManager.SetTexture(GetElementByName("panelFish"), fish.big_img_url);
		GetText("textFishName").text = fish.name;
		GetText("textFishWeight").text = WeightUtil.GetWeightString(fish.fishWeight);
		GetElementByName("panelPlayerRecord").SetActive(fish.isFishTypePlayerRecord || fish.isFishWeightPlayerRecord);
		GetElementByName("panelWorldRecord").SetActive(fish.isFishTypeWorldRecord);
	}

	public void onMakeTrophy()
	{
		_.GetSystem<TrophiesSystem>().getMyTrophies(fish);
	}

	public void OnAddedTrophy()
	{
		GetElementByName("btnMakeTrophy").SetActive(false);
	}
}
