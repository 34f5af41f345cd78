using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The fishing minigame window (FishingSystem, Fishing, FloatFishing, SpinningFishing): it runs the
/// minigame each frame. Pressing the pull-out button (buttonPullout) pulls, letting it go stops,
/// "cancel" retrieves the line. The button shows at the end of the frame's minigame step, so that
/// a show asked for as a chapter changes outlasts the change's own hiding; a delayed show waits a
/// second. Once shown, the bar (MiniGameBarEndpoint) follows the fish's value; the circles, the
/// sonar and the message popup (minigameMessagePopup: a Text child, an Animation) show on request.
/// </summary>
public class MiniGameWindow : WindowComponent
{
	const float ButtonDelay = 1f;

	public GameObject minigameMessagePopup;

	private float showButtonAt = -1f;

	private void Awake()
	{
		FishingSystem fishing = _.GetSystem<FishingSystem>();
		EventTrigger pullout = GetElementByName<EventTrigger>("buttonPullout");
		AddTrigger(pullout, EventTriggerType.PointerDown, fishing.OnPullingStart);
		AddTrigger(pullout, EventTriggerType.PointerUp, fishing.OnPullingStop);
		GetElementByName<Button>("cancel").onClick.AddListener(fishing.onCancelFishingClick);
	}

	private static void AddTrigger(EventTrigger trigger, EventTriggerType type, UnityEngine.Events.UnityAction action)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
		entry.callback.AddListener(data => action());
		trigger.triggers.Add(entry);
	}

	private void Update()
	{
		FishingSystem fishing = _.GetSystem<FishingSystem>();
		fishing.fishingMinigame();
		if (showButtonAt >= 0f && Time.time >= showButtonAt)
		{
			showButtonAt = -1f;
			GetElementByName("buttonPullout").SetActive(true);
		}
		MiniGameBarEndpoint bar = GetElementByName<MiniGameBarEndpoint>("bar");
		if (bar.gameObject.activeSelf)
		{
			bar.setValue((float)fishing.getFishValue() / 100f, _.GetSystem<SettingsSystem>().VibrationEnabled);
		}
	}

	public void ShowButton()
	{
		showButtonAt = Time.time;
	}

	public void DelayedShowButton()
	{
		if (showButtonAt < 0f && !GetElementByName("buttonPullout").activeSelf)
		{
			showButtonAt = Time.time + ButtonDelay;
		}
	}

	public void HideButton()
	{
		showButtonAt = -1f;
		GetElementByName("buttonPullout").SetActive(false);
	}

	public void showBar()
	{
		GetElementByName("bar").SetActive(true);
	}

	public void ShowCirclesAnimation(bool show)
	{
		GetElementByName("circles").SetActive(show);
	}

	/// <summary>The sonar shows the fish on the hook and its weight range.</summary>
	public void setSonar(int fishId, float sonarMin, float sonarMax)
	{
		GetElementByName("sonar").SetActive(true);
		_.TextureManager.SetTexture(GetElementByName("sonarFish"), _.Model.FisheryModel.GetFish(fishId, true).big_img_url);
		GetText("textSonar").text = WeightUtil.GetWeightString(sonarMin) + " - " + WeightUtil.GetWeightString(sonarMax);
	}
}
