/*
 * Runs a fishing attempt from click to result. onStartFishingClick checks the equipment, sends
 * START_FISHING and starts the minigame at once with dummy params; the server's StartFishingDTO
 * then updates or closes it. The Fishing subclass chosen by mode runs the fight and calls
 * finishFishing, which closes the minigame and sends FINISH_FISHING with the serial number from
 * the start reply. onFinishFishing then shows the catch or the failure outcome, and repeatFishing
 * restarts the same way, answered by onRepeatFishing.
 */
using System;
using UnityEngine;
using BRARIMEX;

[Serializable]
public class FishingSystem : AGameSystem {

	/// <summary>
	/// Set in onStartFishing and echoed back in FINISH_FISHING.
	/// </summary>
	private int serialNumber;

    public Fishing fishingMethod;

    private SoundSystem soundSystem;
    public MiniGameWindow miniGameWindow;

    public RodBehaviour rodBehavior;


    public delegate void OnMinigameClose();
    public static event OnMinigameClose onMinigameClose;
    public delegate void OnStartedFishing();
    public static event OnStartedFishing onStartedFishing;
    public delegate void HidePanelStartFishing();
    public static event HidePanelStartFishing hidePanelStartFishing;

    public event Action onGotFish;

    void Start()
    {
        PlayerProfileSystem.OnProfileChanged += onProfileChanged;

        soundSystem = GetSystem<SoundSystem>();
    }

    private void onProfileChanged()
    {
        // Refreshes the minigame rod textures whenever the profile changes and a rod is equipped.
        if (_.Model.Profile != null && _.Model.Profile.lastRod != null)
        {
            rodBehavior.setRodTexture(_.Model.Profile.lastRod.minigameImgUrl, _.Model.Profile.lastRod.minigameStartImgUrl);
        }
    }

    public bool isFishingPossible()
    {
        ProfileDTO profile = _.Model.Profile;

        // A rod, a line and a mode-consistent equipment set are required in every mode.
        if (profile.lastRod == null || profile.lastLine == null || !_.Model.ProfileModel.isEqConsistentWithMode())
        {
            return false;
        }

        // Spinning, sea and ancient modes need a lure and a reel, and normal mode needs a hook and
        // at least one bait; any other mode, such as halloween, is refused.
        if (isSpinningLikeFishing())
        {
            return profile.lastLure != null && profile.lastReel != null;
        }

        if (ProfileModel.currentFishingMode == FishingMode.NORMAL)
        {
            return profile.lastBait != null && profile.lastHook != null && profile.lastBait.amount > 0;
        }

        return false;
    }

    public bool isSpinningLikeFishing()
    {
        return ProfileModel.currentFishingMode.Equals(FishingMode.SPINNING) || ProfileModel.currentFishingMode.Equals(FishingMode.SEA) || ProfileModel.currentFishingMode.Equals(FishingMode.ANCIENT);
    }

    /// <summary>
    /// Passed to then on the START_FISHING sends; it logs the result and tells listeners the
    /// minigame closed.
    /// </summary>
    private static void onStartFishingFailed(string result)
    {
        Debug.LogWarning("onStartFishingFailed");
        Debug.LogError("Server error: " + result);

        if (onMinigameClose != null)
        {
            onMinigameClose();
        }
    }

    public void onStartFishingClick()
    {
        ProfileDTO p = _.Model.Profile;

        _.GetSystem<SuggestionSystem>().SetCanShowSuggestion(false);

        if (isFishingPossible())
        {
            if (ProfileModel.currentFishingMode == FishingMode.NORMAL)
            {
                // Positional payload: normal mode sends the hook and bait ids, with 0 in the reel
                // and lure slots.
                _.Endpoints.Send(
                    MessageType.START_FISHING,
                    new object[] { p.lastFisheryId, p.lastRod.id, 0, p.lastLine.id, p.lastHook.id, p.lastBait.id, 0, new string[] { ProfileModel.currentFishingMode.mode }, null, false, p.lastParametersForMagicItems }, false, null, null
                ).then(onStartFishingFailed);
            }
            else
            {
                // Spinning-like modes send the reel and lure ids, with 0 in the hook and bait
                // slots.
                _.Endpoints.Send(
                    MessageType.START_FISHING,
                    new object[] { p.lastFisheryId, p.lastRod.id, p.lastReel.id, p.lastLine.id, 0, 0, p.lastLure.id, new string[] { ProfileModel.currentFishingMode.mode }, null, false, p.lastParametersForMagicItems }, false, null, null
                ).then(onStartFishingFailed);
            }

           
            if (onStartedFishing != null) {
                onStartedFishing ();
            }

            _.WindowsManager.CloseAllAbove(typeof(MainScreenWindow));
            _.WindowsManager.HideMainScreen();


            // The minigame starts before the server answers; onStartFishing then applies the real
            // params or closes it.
            startMinigame(FishingParams.Dummy);
        }
        else
        {
            // Without a usable equipment set, the player gets a message and listeners are told the
            // minigame closed.
            string message = GetSystem<LockitSystem>().GetLockit("outcomeMsgNoGoodFish");

            _.WindowsManager.OpenWindow<MessageSmallWindow>(false).Init(message);

            if (onMinigameClose != null)
            {
                onMinigameClose();
            }
        }
    }

    [SubscribeTo (typeof(StartFishingDTO))]
    public void onStartFishing(MessageType mt, StartFishingDTO msg, JS.Data json = null, object data = null)
    {
        // An empty reply, or one arriving after the attempt was already closed, closes it rather
        // than resuming it.
        if (msg == null || fishingMethod.chapter == Fishing.Chapter.NotFishing) {
			closeMinigame();
			return;
		}
		
		serialNumber = msg.serialNumber;

		switch(msg.typeId)
		{
			case 8: // Такой наживки нет
				closeMinigame();
                string msgInfo = msg.message;

                // This depletion key is replaced with the localized bait-selection text; other
                // messages show as sent.
                if (msg.message == "dto.exception.item.depleted")
                {
                    msgInfo = GetLockit("selectBaitBaloon");
                }

				_.WindowsManager.OpenWindow<MessageSmallWindow>(false).Init(msgInfo);

				break;
			case 6: // Ок, едем дальше
                updateMinigame (msg);
				break;
			default:
				closeMinigame();
				break;
		}
	}

    public bool repeatFishing(bool forFree)
	{
		bool result = false;

        // A free repeat skips the price check; otherwise the tryAgainBanknotes price must not
        // exceed the player's gold, so a price of 5 with 4 gold fails.
        if (forFree || GetSystem<FishingSystem>().fishingMethod.tryAgainBanknotes <= _.Model.Profile.GetAmount(Currency.Gold))
		{
			result = true;

			startMinigame (FishingParams.Dummy);

			if (onStartedFishing != null) {
				onStartedFishing ();
			}

            MessageType mt = forFree ? MessageType.REPEAT_FISHING_FREE : MessageType.REPEAT_FISHING;

			// The payload is a one-element array holding null.
			_.Endpoints.Send (mt, new object[1], false, null, null);
		}
		else
		{
            // Don't have enough banknotes
            GetSystem<FacepalmSystem>().onFacepalm(new TooPoorFacepalmDTO(Currency.Gold));
        }
    
		return result;
	}

	[SubscribeTo (typeof(RepeatFishingDTO))]
	public void onRepeatFishing(MessageType mt, RepeatFishingDTO msg, JS.Data json = null, object data = null)
	{
		// A null reply closes the minigame that repeatFishing already started.
		if (msg == null) {
			Debug.Log ("[FishingSystem] onRepeatFishing received empty msg. maybe some facepalms or fishery change?");
			closeMinigame ();
			return;
		}

		_.WindowsManager.CloseAllAbove(typeof(MainScreenWindow));
    	_.WindowsManager.HideMainScreen();

		updateMinigame (msg);
    }

	public void finishFishing(MiniGameStatus status)
    {
        GetSystem<SuggestionSystem>().SetCanShowSuggestion(true);

        if (hidePanelStartFishing != null)
        {
            hidePanelStartFishing();
        }

        _.WindowsManager.GoToMainScreen();

        // Closing first sets the chapter to NotFishing, so a late start reply is turned away by
        // onStartFishing.
        closeMinigame();

		// A server error ends the attempt locally, with no sound and no FINISH_FISHING request.
		if (status == MiniGameStatus.SERVER_ERROR) {
			return;
		}

        soundSystem.play (status == MiniGameStatus.SUCCESS ? soundSystem.FISH_OUT : soundSystem.SNAP);

        _.Endpoints.Send(MessageType.FINISH_FISHING, new object[] { serialNumber, status, false }, false, status, null);
    }

    public event Action onFinishFishingEvent;
    [SubscribeTo(typeof(FinishFishingDTO))]
    public void onFinishFishing(MessageType mt, FinishFishingDTO msg, JS.Data json, MiniGameStatus status)
    {
        // Player info is requested on every finish reply, before the result is checked.
        _.Endpoints.Send(MessageType.GET_PLAYER_INFO);
        
        #region [message != null]
        if (msg != null)
        {
            #region [caughtFish != null]
            // A catch takes priority; when the player retrieved the rod, the failure branch is
            // skipped, so neither a window nor onFinishFishingEvent appears.
            if (msg.caughtFish != null)
            {
                showOutcomeWindow (msg.caughtFish);

                if (onGotFish != null) {
					onGotFish ();
				}
            }
            #endregion

            #region [status != MiniGameStatus.RETRIEVED]
            else if (status != MiniGameStatus.RETRIEVED)
            {
                // если reatFishingPrice выше нуля то у нас есть возможность перезабросить удочку
                if (fishingMethod.tryAgainBanknotes > 0 && msg.lastFishing != null)
                {
                    // The retry window is offered only with a positive repeat price and
                    // lastFishing data; otherwise a generic failure message shows.
                    _.WindowsManager.OpenWindow<OutcomeFailedWindow>(false).Fill(msg.lastFishing, fishingMethod.tryAgainBanknotes);
                }
                // не вытащил
                else
                {
                    if (msg.lastFishing == null)
                    {
                        UnityEngine.Debug.LogError("msg.LastFishing was null.");
                    }

                    _.WindowsManager.OpenWindow<MessageSmallWindow>(false).Init(GetLockit("outcomeMsgFailedFishing"));
                }

                if (onFinishFishingEvent != null)
                { 
                    onFinishFishingEvent();
                }
            }
            #endregion
        }
        #endregion

    }

    private static void showOutcomeWindow(CaughtFishDTO fish)
    {
		_.WindowsManager.OpenWindow<OutcomeWindow> (false).fill(fish);
	}

    public void OnPullingStart()
    {
        soundSystem.play(soundSystem.PULL_FISH);
        soundSystem.play(soundSystem.WATER_SOUND_WHEN_PULLING);

        // fightWithFish reads isPulling each frame to choose between pulling and resisting.
        fishingMethod.isPulling = true;
    }

    internal void fishBites()
    {
        rodBehavior.fishBites();
    }

    public void OnPullingStop()
    {
        soundSystem.stop(soundSystem.PULL_FISH);
        soundSystem.stop(soundSystem.WATER_SOUND_WHEN_PULLING);

        fishingMethod.isPulling = false;
    }

    public void onCancelFishingClick()
    {
		// Cancelling counts as RETRIEVED, which still sends FINISH_FISHING but shows no outcome
		// window.
		finishFishing(MiniGameStatus.RETRIEVED);
	}

	public double getFishValue()
	{
		return fishingMethod.minigameArc;
	}

    public void startMinigame(FishingParams msg)
    {
		if (hidePanelStartFishing != null)
        {
            hidePanelStartFishing();
        }

		_.Initializer.GetComponent<GoogleAnalyticsV4>().LogScreen("StartFishing");

        // A new Fishing object is built for every attempt, so the arc starts at 50 and the
        // progress at 0 each time.
        if (isSpinningLikeFishing())
        {
            fishingMethod = new SpinningFishing(this, msg, soundSystem);
        }
        else
        {
            fishingMethod = new FloatFishing(this, msg, soundSystem);
        }

        rodBehavior.gameObject.SetActive(true);
        fishingMethod.isPulling = false;

        rodBehavior.reset();
        // The rod is activated and reset before castRod runs on it.
        fishingMethod.castRod();

        rodBehavior.setRodTexture(_.Model.Profile.lastRod.minigameImgUrl, _.Model.Profile.lastRod.minigameStartImgUrl);

        updateMinigame(msg);
    }

    private void updateMinigame(FishingParams msg)
    {
        fishingMethod.Update(msg);

		// Reuses an open MiniGameWindow, or opens one if none is open.
		miniGameWindow = _.WindowsManager.GetWindow<MiniGameWindow>() ?? _.WindowsManager.OpenWindow<MiniGameWindow>(true);

		if (msg.sonarActive)
        {
            miniGameWindow.setSonar(msg.fishId, msg.sonarMin, msg.sonarMax);
        }

        // This text is read when the chapter becomes FightingWithFish, to decide whether the popup
        // plays.
        miniGameWindow.minigameMessagePopup.GetComponentInChildren<UnityEngine.UI.Text>().text = msg.minigameMessage;
    }

	public void fishingMinigame()
	{
		fishingMethod.fishingMinigame ();
	}

	private void closeMinigame()
	{
		// Through the Fishing setter, this returns to the main screen and hides the rod, but only
		// if the chapter was not already NotFishing.
		fishingMethod.chapter = Fishing.Chapter.NotFishing;

        if (onMinigameClose != null)
        {
            onMinigameClose();
        }
	}
}
