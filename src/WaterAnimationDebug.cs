/*
 * A debug panel that binds three PanelParameterAnimation controls to the speed, size and wave
 * height of the fishery container. It rebuilds its bindings whenever FisherySystem reports a
 * fishery change while the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649,414

public class WaterAnimationDebug : WindowComponent
{
	internal void Init()
	{
		// Takes the current fishery id, so the panel is set up even if no change event arrives.
		InitForFishery(_.GetSystem<FisherySystem>().CurrentFisheryId);
	}

	public void ToggleClicked()
	{
		GetElementByName("WaterAnimation").SetActive(!GetElementByName("WaterAnimation").activeSelf);
	}

	private void InitForFishery(int fisheryId)
	{
		FisheryDTO fisheryDTO = _.Model.FisheryModel.GetFishery(fisheryId);

		// An unknown id leaves the text and panels as they were.
		if (fisheryDTO != null)
		{
			FisheryContainer fisheryContainer = _.GetSystem<FisherySystem>().FisheryContainer;

			GetElementByName<Text>("TextFishery").text = "Fishery: " + fisheryDTO.name + " ( " + fisheryDTO.id_str + " )";

			GetElementByName<PanelParameterAnimation>("PanelParameter1")
				.Init((float value) => fisheryContainer.Speed += value, "Speed");

			GetElementByName<PanelParameterAnimation>("PanelParameter2")
				.Init((float value) => fisheryContainer.Size += value, "Size");

			GetElementByName<PanelParameterAnimation>("PanelParameter3")
				.Init((float value) => fisheryContainer.Height += value, "WaveHeight");
		}
	}

	private void OnEnable()
	{
		// Subscription follows the enabled state, so a hidden panel doesn't rebuild on fishery
		// changes.
		FisherySystem.onFisheryChanged += InitForFishery;
	}

	private void OnDisable()
	{
		FisherySystem.onFisheryChanged -= InitForFishery;
	}
}
