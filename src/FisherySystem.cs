/*
 * Tracks the player's current fishery and drives switching between fisheries. ChangeFishery
 * updates visuals at once, records a pending id and asks the server for fishery info. The
 * GET_FISHERY_INFO_WITHOUT_OPEN_WINDOW reply raises onFisheryInfoAfterChange, and the
 * GET_BUFFS_AFTER_CHANGE_FISHERY reply raises onFisheryChanged and clears the pending id. A
 * per-second check refreshes fisheries with several timed contents and crossfades the background.
 * Incoming fishery data goes through updateFishery, which writes the model before raising
 * onFisheryUpdated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRARIMEX;
using UnityEngine;
using UnityEngine.UI;

public class FisherySystem : AGameSystem
{
    public delegate void FisheryUpdated(FisheryDTO fisheryDTO);
    public static event FisheryUpdated onFisheryUpdated;

    public delegate void FisheryChanged (int fisheryId);
    public static event FisheryChanged onFisheryChanged;

    public delegate void OnFisheryInfoAfterChange();
    public static event OnFisheryInfoAfterChange onFisheryInfoAfterChange;

    public FisheryContainer FisheryContainer;
    public GameObject Fishery;
    public float changeFisheryTime;

    /// <summary>
    /// Overlay image taken from Fishery's first child in OnEnable, so Fishery must be assigned
    /// before enable; it fades in over the base image when the content changes.
    /// </summary>
    private Image uberFishery;

    void OnEnable ()
    {
        uberFishery = Fishery.transform.GetChild (0).GetComponent<Image> ();

        PreloaderSystem.OnGotInitialData += onProfileSet;
        SettingsSystem.onSettingsChange += onSettingsChange;
    }

    void OnDisable ()
    {
        PreloaderSystem.OnGotInitialData -= onProfileSet;
        SettingsSystem.onSettingsChange -= onSettingsChange;
    }

	void Start()
	{
		_.Timer.OnEachSecondAlways += OnEachSecond;
	}

	public override void Restart()
	{
		// A zero id makes OnEachSecond return early, pausing content refreshes until a fishery is
		// set again.
		CurrentFisheryId = 0;
	}

	private void OnEachSecond()
	{
        if (CurrentFisheryId == 0 || _.Model == null || _.Model.FisheryModel == null || !_.Model.FisheryModel.HasFishieries())
        {
            return;
        }

		FisheryDTO fishery = _.Model.FisheryModel.GetFishery (CurrentFisheryId);

		if (!fishery.hasManyContents) {
			return;
		}

		FisheryDTO.FisheryContentDTO content = fishery.closestContent;

		// Negative once the closest content's arrival has passed on the unscaled clock; for
		// example, arrival 120 at time 121 gives -1.
		float elapsedTime = content.arrival - Time.unscaledTime;

		if (elapsedTime < 0) {
			_.Endpoints.Send<FisheryDTO> (MessageType.REFRESH_FISHERY, new object [] { CurrentFisheryId }, false, null, delegate(FisheryDTO msg) {
				updateFishery (msg);
				// On reply the new content image fades in, and the day-or-night slot gets the icon
				// of the content that was closest before the refresh.
				StartCoroutine (
					changeFisheryBg (
						msg.currentContent.image,
						content.icon,
						fishery.currentContent.icon
					)
				);
			});
		}
	}

	private void onSettingsChange (SettingsSystem settings)
	{
        FisheryContainer.RefreshShader (null);
    }

	private void onProfileSet ()
	{
		Fishery.GetComponent<Image>().color = Color.white;
		// Restores the last saved fishery without closing windows or counting it as a user action.
		ChangeFishery (_.Model.Profile.lastFisheryId, false);
    }

	[SubscribeTo (typeof(double))]
	public void onChangeFisheryRequestDouble (MessageType mt, double msg, JS.Data json, object obj)
	{
		// Any double-valued message is taken as a fishery id and truncated toward zero, so 4.0
		// becomes 4; unlike the int handler, it does not check the message type.
		ChangeFishery ((int) msg, false);
	}

	[SubscribeTo (typeof(int))]
	public void onChangeFisheryRequestInt (MessageType mt, int msg, JS.Data json, object obj)
	{
		if (MessageType.NEED_TO_CHANGE_FISHERY == mt) {
			ChangeFishery (msg, false);
		}
	}

	[SubscribeTo(typeof(FisheryDTO))]
	public void onFisheryUpdate (MessageType mt, FisheryDTO msg, JS.Data json, object obj)
	{
		updateFishery(msg);
	}

	[SubscribeTo(typeof(FisheryDTO[]))]
	public void onFisheriesUpdate(MessageType mt, FisheryDTO[] msg, JS.Data json, object obj)
	{
		foreach (FisheryDTO fisheryDTO in msg)
		{
			updateFishery(fisheryDTO);
		}
	}

	[SubscribeTo(typeof(BuffsDTO))]
	public void onBuffs(MessageType mt, BuffsDTO msg, JS.Data json, object obj)
	{
		if (mt.Equals(MessageType.GET_BUFFS_AFTER_CHANGE_FISHERY))
		{
			if (FisheryIdToChange != 0)
			{
				// FisheryIdToChange equals the pending id, so ChangeFishery reapplies the shader
				// and icons, then returns at its duplicate check before any request is sent.
				ChangeFishery (FisheryIdToChange, false);

				if (onFisheryChanged != null)
				{
					onFisheryChanged (FisheryIdToChange);
				}

				// Clearing the id ends the pending change, so a later ChangeFishery for the same
				// fishery runs in full again.
				FisheryIdToChange = 0;
			}
		}
	}

	[SubscribeTo (typeof(ProfileDTO))]
	void onPlayerProfile (MessageType mt, ProfileDTO msg, JS.Data json, object data = null)
	{
		if (mt == MessageType.SKIP_TUTORIAL && msg.lastFisheryId != 0) {
			GetSystem<FisherySystem> ().ChangeFishery (msg.lastFisheryId, false);
		}
	}

	public void GetFisheryInfo(int fisheryId)
	{
		Send (MessageType.GET_FISHERY_INFO, new object [] { fisheryId }, true, null);
	}

	[SubscribeTo(typeof(FisheryInfoDTO))]
	public void onGetFisheryInfo(MessageType mt, FisheryInfoDTO msg, JS.Data json = null, object data = null)
	{
		// The model and the fish training data are updated for every reply type, before the type
		// decides whether a window opens.
		updateFishery(msg.fishery);

		foreach (FishDTO fishDTO in msg.fish)
		{
			_.Model.FisheryModel.SetFishesTrainingData(fishDTO.id, fishDTO.training);
		}

		if (mt.Equals(MessageType.GET_FISHERY_INFO))
		{
			FisheryInfoWindow fisheryInfoWindow = _.WindowsManager.OpenWindow<FisheryInfoWindow> (false);
			fisheryInfoWindow.fillWithData(msg);
		}
		else if (mt.Equals(MessageType.GET_FISHERY_INFO_WITHOUT_OPEN_WINDOW))
		{
			// Without a pending id set by ChangeFishery, the reply is logged and dropped.
			if (FisheryIdToChange == 0)
			{
				Debug.LogWarning ("[FisherySystem] Fishery to change is null! context: {mt = '" + mt + "', json = '" + json + "'}");
				return;
			}

			_.Model.ProfileModel.SetLastFishery(FisheryIdToChange);

			if (onFisheryInfoAfterChange != null)
				onFisheryInfoAfterChange();
		}
	}

	public void updateFishery(FisheryDTO fishery)
	{
		_.Model.FisheryModel.UpdateFishery(fishery);
		if (onFisheryUpdated != null)
		{
			onFisheryUpdated(fishery);
		}
	}

	public void ChangeFishery(int fisheryId, bool byUserAction)
	{
		FisheryDTO fishery = _.Model.FisheryModel.GetFishery(fisheryId);

		// The shader and icons are refreshed on every call, even for a duplicate request that
		// returns below.
		FisheryContainer.RefreshShader(fishery.animation != null ? fishery.animation.mobile : null);
	
		setFisheryIcon(fishery.currentContent.icon, fishery.closestContent.icon);

		if (byUserAction)
		{
			//NOTICE: close window when change fishery
			_.WindowsManager.CloseAllAbove(typeof(MainScreenWindow));
		}

		// While a change is pending, asking again for the same fishery stops here, so only one
		// info request goes out per pending id.
		if (FisheryIdToChange != 0)
		{
			if (FisheryIdToChange == fisheryId)
			{
				return;
			}
		}

		FisheryIdToChange = fisheryId;

		//NOTICE: User can come not refreshing list or Fishery data
		_.Model.ProfileModel.SetLastFishery(FisheryIdToChange);

		Send(MessageType.GET_FISHERY_INFO_WITHOUT_OPEN_WINDOW, new object[] { FisheryIdToChange }, false, null);

		if (byUserAction)
			GetSystem<AdSystem>().ActionFired(AdSystem.Source.FisheryChanged, null);

		_.TextureManager.SetTexture(Fishery, fishery.img_url);

		// Set only after the request is sent; this is the id OnEachSecond watches.
		CurrentFisheryId = fisheryId;
		// On a first-time login the change is logged as an analytics event, and also under a
		// category suffixed with clicksQueue when sendQueue is set.
		if (_.GetSystem<LoginSystem>().firstTime)
		{
			//google analytics
			_.Initializer.GetComponent<GoogleAnalyticsV4>()
				.LogEvent(new EventHitBuilder()
				          .SetEventCategory("FirstTime")
				          .SetEventAction("ChangeFishery"));

			if (_.Initializer.sendQueue)
			{
				_.Initializer.GetComponent<GoogleAnalyticsV4>()
					.LogEvent(new EventHitBuilder()
					          .SetEventCategory("FirstTimeAction" + _.Initializer.clicksQueue)
					          .SetEventAction("ChangeFishery"));
			}
		}
	}

	public void openMaps()
	{
		_.WindowsManager.OpenWindow<Map> (false);
	}

	public void openFisheryRequirements(FisheryDTO fishery)
	{
		FisheryRequirementsWindow window = _.WindowsManager.OpenWindow<FisheryRequirementsWindow>(false);
		window.FillWithData(fishery);
	}

    private int FisheryIdToChange;

	public int CurrentFisheryId;

	/// <summary>
	/// Hides the overlay while its new texture loads, waits 2 seconds, then swaps the icons. It
	/// then raises the overlay alpha linearly over changeFisheryTime seconds, so a 1 second fade is
	/// at 0.5 halfway; a changeFisheryTime of 0 or less skips the loop.
	/// </summary>
	IEnumerator changeFisheryBg(string image, string icon, string revIcon)
	{
		uberFishery.enabled = false;

		_.TextureManager.SetTexture(uberFishery, image);

		yield return new WaitForSeconds(2);

		setFisheryIcon(icon, revIcon);

		uberFishery.enabled = true;

		float start = Time.time;
		float time = Time.time - start;
		while(time < changeFisheryTime) 
		{
			uberFishery.color = new Color(1, 1, 1, time / changeFisheryTime);
			yield return null;
			time = Time.time - start;
		}

		// Once the overlay is opaque, the base image takes the same texture and the overlay turns
		// transparent, ready for the next change.
		uberFishery.color = Color.white;

		_.TextureManager.SetTexture(Fishery, image);

		uberFishery.color = new Color(1, 1, 1, 0);
	}

	private void setFisheryIcon(string icon, string antiIcon)
	{
		// Icons are found by scene object name; if either is missing, nothing is changed.
		GameObject dayOrNightImg = GameObject.Find("dayOrNightIcon");
		GameObject reversedImg = GameObject.Find("reversedIcon");
		if (dayOrNightImg == null || reversedImg == null)
		{
			return;
		}
		_.TextureManager.SetTexture(dayOrNightImg.GetComponent<Image>(), icon);
		_.TextureManager.SetTexture(reversedImg.GetComponent<Image>(), antiIcon);
	}
}
