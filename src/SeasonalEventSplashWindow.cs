/*
 * Splash for the seasonal event, built from the first splash in the model. Go closes the splash
 * and opens the main events window, and the toggle stores the don't-show-again choice in local
 * settings.
 */
using UnityEngine;
using UnityEngine.UI;
using BRARIMEX;

public class SeasonalEventSplashWindow : WindowComponent
{
	private Toggle toggle;

	public void Awake()
	{
		// Cached here so that onToggle can read its state.
		toggle = this.GetElementByName<Toggle>("dontShowAgain");
	}

	public void Init()
	{
		@_.TextureManager.SetTexture(this.GetElementByName<Image>("bg"), @_.Model.Splashes[0].image);
		GetText("title").text = @_.Model.Splashes[0].title;
	}

	public void onGoClick()
	{
		onBackClick();

		@_.GetSystem<EventsSystem>().OpenMainEventsWnd();
	}

	public void onToggle()
	{
		LocalSettings.SaveBool("disableSeasonalEventSplash", toggle.isOn);
	}
}
