/// <summary>
/// The fish got away (FishingSystem.onFinishFishing): the fish that was on the hook and the price
/// of another try in banknotes. btnRetry tries again (FishingSystem.repeatFishing) and closes the
/// window when the try starts; btnClose closes it.
/// </summary>
public class OutcomeFailedWindow : WindowComponent
{
	public void Fill(CaughtFishDTO lastFishing, int tryAgainBanknotes)
	{
		_.TextureManager.SetTexture(GetElementByName("panelFish"), lastFishing.big_img_url);
		GetText("textFishName").text = lastFishing.name;
		GetText("textPrice").text = tryAgainBanknotes.ToString();
	}

	public void onRetryClick()
	{
		if (_.GetSystem<FishingSystem>().repeatFishing(false))
		{
			Close();
		}
	}
}
