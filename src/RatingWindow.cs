/*
 * Opens the store review link and registers the vote with the portal API. The window closes right
 * away, without waiting for the reply.
 */
using UnityEngine;
using UnityEngine.UI;

using BRARIMEX.Rating;

public class RatingWindow : WindowComponent
{	
	public void onRate()
	{
		Application.OpenURL(Platform.ReviewAppLink);

		Service.Call(BuildParams.PortalApiUrl(), "registerPlayerVote", 
		             (resp) => {
			var response = JS.Serialization.Deserialize<RatingDTO>(resp);
			// On a false status nothing in the model changes. On success the gold is updated and
			// the profile refreshed, and ratedMobile is set so RatingSystem stops offering the
			// window.
			if (!response.status)
            {
                Debug.LogError("Failed to send player vote! Player has cancelled rating or has already rated our product!");
                return;
            }
            Debug.Log("User has rated our product! " + resp.AsString());
			Model.Profile.gold = response.player.gold;
			GetSystem<PlayerProfileSystem>().refreshProfileData();
			Model.MobileApi.ratedMobile = true;
		},
		 Platform.Provider);

		onBackClick();
	}
}
