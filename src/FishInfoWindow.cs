/// <summary>
/// A fish (its tile in panelFishInfoSlot) and its training from the fishery model: the time left
/// (timer, shown in panelTraining/textTrainingTime) and the skip button (btnSkipTraining, its price
/// in textSkipPrice), which opens EndFishTrainingMessageWindow; that one sets timer to -1 once the
/// training is skipped. A training that is over or skipped is dropped from the fish.
/// </summary>
public class FishInfoWindow : WindowComponent
{
	public int timer = -1;
	private ShopItemDTO fish;
	private TrainingDataDTO training;

	public void init(int fishId)
	{
		fish = Model.FisheryModel.GetFish(fishId);
		GetElementByName("panelFishInfoSlot").AddSubWindow<FishInfoSlot>().InitForQuest(fishId, false);
		training = fish.training == null ? null : fish.training.training;
		if (training != null)
		{
			timer = training.duration;
			GetText("textSkipPrice").text = training.skip.value.ToString();
		}
		Update();
	}

	void Update()
	{
		if (training != null && timer > 0)
		{
			timer = training.duration;
		}
		if (training != null && timer <= 0)
		{
			fish.training.training = null;
			training = null;
		}
		GetElementByName("panelTraining").SetActive(training != null);
		GetText("textTrainingTime").text = Util.timestampToString(timer);
	}

	public void onSkipTrainingClick()
	{
		WindowsManager.OpenWindow<EndFishTrainingMessageWindow>(false).init(training.skip, fish.id, this);
	}
}
