using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A fish tile: picture (panelFish), name (textName), required level (panelLevel/textLevel),
/// knowledge (panelKnowledge/textKnowledge), a caught weight (textWeight) and an info button
/// (btnInfo -> onInfoClick -> FishInfoSystem.ShowFishInfo). Filled from a FishDTO by scrolls and
/// wheels ("simplify": picture and name only), from a fish id for quests and rankings, from a shop
/// item, or from a profile's best fish. A fish id is looked up with FisheryModel.GetFish.
/// </summary>
public class FishInfoSlot : WindowElement, IScroll<FishDTO>
{
	private int fishId;

	public void Init(FishDTO fish, object[] args = null, Action callback = null)
	{
		bool simplify = args != null && Array.IndexOf(args, "simplify") >= 0;
		Fill(_.Model.FisheryModel.GetFish(fish.id), true, !simplify, null);
	}

	public void InitForQuest(int fishId, bool showInfo)
	{
		Fill(_.Model.FisheryModel.GetFish(fishId), showInfo, false, null);
	}

	/// <summary>The text, when given, stands in place of the fish's name.</summary>
	public void InitForQuest(int fishId, bool showInfo, string text)
	{
		InitForQuest(fishId, showInfo);
		GetText("textName").text = text;
	}

	/// <summary>A shop item without the info button; showDetails shows its level and knowledge.</summary>
	public void InitWithoutInfo(ShopItemDTO fish, bool showDetails)
	{
		Fill(fish, false, showDetails, null);
	}

	/// <summary>PlayerInfo: the profile's best fish (shop item) and its caught record (weight).</summary>
	public void InitInfo(ShopItemDTO fish, ProfileDTO.FishRecordDTO record, bool showInfo)
	{
		Fill(fish, showInfo, true, WeightUtil.GetWeightString(double.Parse(record.weight, System.Globalization.CultureInfo.InvariantCulture)));
	}

	public void onInfoClick()
	{
		_.GetSystem<FishInfoSystem>().ShowFishInfo(fishId);
	}

	private void Fill(ShopItemDTO fish, bool showInfo, bool showDetails, string weight)
	{
		fishId = fish.id;
		_.TextureManager.SetTexture(GetElementByName("panelFish"), fish.big_img_url);
		GetText("textName").text = fish.name;
		GetElementByName("panelLevel").SetActive(showDetails);
		GetText("textLevel").text = fish.reqLevel.ToString();
		GetElementByName("panelKnowledge").SetActive(showDetails);
		GetText("textKnowledge").text = fish.knowledge.ToString();
		GetElementByName("textWeight").SetActive(weight != null);
		GetText("textWeight").text = weight;
		GetElementByName("btnInfo").SetActive(showInfo);
	}
}
