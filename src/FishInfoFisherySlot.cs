using System;
using UnityEngine.UI;

/// <summary>
/// A fishery tile shown in an event quest task (EventQuestsTaskSlot): the fishery's picture
/// (fisheryImg) and name (textFisheryName).
/// </summary>
public class FishInfoFisherySlot : WindowElement, IScroll<FisheryDTO>
{
	public void Init(FisheryDTO fishery, object[] args = null, Action callback = null)
	{
		_.TextureManager.SetTexture(GetElementByName<Image>("fisheryImg"), fishery.img_url);
		GetText("textFisheryName").text = fishery.name;
	}
}
