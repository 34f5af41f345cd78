/*
 * Shows the club bonus earned by another player. The player's platform profile is fetched by
 * portal id, and only once it arrives are the avatar, reward icon and name text filled from the
 * profile and the message.
 */
using UnityEngine;
using System;

public class ClubBonusWindow : WindowComponent 
{
	public void init(JS.Data msg)
	{
		@_.GetSystem<LoginSystem>().CurrentPlatform.getProfile(msg["player"]["portalId"].AsString()).then((spp) => {
			var avatar = GetElementByName<AvatarWindow>("avatar");
			
			avatar.Init(spp[0].getPhotoURL(), msg["player"]["level"].AsInt32(), msg["player"]["countryCode"].AsString(), msg["player"]["portalId"].AsString(), -1);
			
			@_.TextureManager.SetTexture(GetElementByName("icon"), @_.Model.ShopModel.GetItemById(msg["reward"]["id"].AsInt32()).img);
			
			// The {name} placeholder is gone after the first fill, so a second init on the same
			// window keeps the earlier name.
			GetText("textDragons").text = GetText("textDragons").text.Replace("{name}", spp[0].getName());
		});
	}

	public void onRepayClick()
	{
		@_.GetSystem<PaymentsSystem>().OpenGoldpacksWindow();
	}
}

public class ClubBonusWindowNew : ClubBonusWindow
{
}
