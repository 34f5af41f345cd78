using System;
using UnityEngine;

/// <summary>
/// The fishing minigame window: pull-out button, tension bar, sonar and the message popup
/// (FishingSystem, Fishing, FloatFishing, SpinningFishing). Declared from its callers; not written yet.
/// </summary>
public class MiniGameWindow : WindowComponent
{
	/// <summary>Callers read its Text child and play its Animation.</summary>
	public GameObject minigameMessagePopup;

	public void ShowButton()
	{
		throw new NotImplementedException();
	}

	public void DelayedShowButton()
	{
		throw new NotImplementedException();
	}

	public void HideButton()
	{
		throw new NotImplementedException();
	}

	public void showBar()
	{
		throw new NotImplementedException();
	}

	public void ShowCirclesAnimation(bool show)
	{
		throw new NotImplementedException();
	}

	public void setSonar(int fishId, float sonarMin, float sonarMax)
	{
		throw new NotImplementedException();
	}
}
