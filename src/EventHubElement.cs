/*
 * Shows one event as an entry in the hub list and handles the player's tap to join it. Init stores
 * the event, subscribes to the one-second timer and paints the header, background and days panel.
 * Every tick then reruns UpdateAndRefresh, which picks the waiting, running or finished look from
 * the event's time to begin and time to end. OnTakePartClick checks the level, then opens the
 * event, goes through the room system, or asks the player to confirm the fee and sends a join
 * request. The reply is handed to HubSplash, which rebuilds the list. Release drops the timer
 * subscription when the container closes or the object is destroyed.
 */
using System;
using BRARIMEX;
using UnityEngine;
using UnityEngine.UI;

public class EventHubElement : WindowElement
{

    /// <summary>
    /// The event this entry shows. Init sets it, and every timer tick and click reads it, so Init
    /// must run before either can happen.
    /// </summary>
    private EventInHubDTO EventInHubDTO;
    public Text TextHeader;
    public Text TextTakePart;
    public Text TextFinish;
    public Image ImageBackground;
    public Image ImageWithoutMask;
    public Image CurrencyTakePart;
    public Image ImageHeader;
    public Image ImageTakePart;
    public GameObject ImageBackgroundMask;
    public GameObject TakePart;
    public DaysPanel DaysPanel;

    internal void Init(EventInHubDTO eventInHubDTO)
    {
        EventInHubDTO = eventInHubDTO;

        // The countdown text depends on this handler firing once a second. Release removes it
        // again.
        @_.Timer.onEachSecond += Timer_onEachSecond;

        TextHeader.text = eventInHubDTO.name.ToUpper();
        // Both background holders are hidden first so that only the one chosen below ends up
        // active.
        ImageWithoutMask.gameObject.SetActive(false);
        ImageBackgroundMask.SetActive(false);

        // Short events draw their background inside the masked holder; every other type uses the
        // unmasked image.
        if (eventInHubDTO._Type != EventInHubDTO.Type.Short)
        {
            ImageWithoutMask.gameObject.SetActive(true);
            @_.TextureManager.SetTexture(ImageWithoutMask, eventInHubDTO.background);
        }
        else
        {
            ImageBackgroundMask.gameObject.SetActive(true);
            @_.TextureManager.SetTexture(ImageBackground, eventInHubDTO.background);
        }

        // Runs once here so the texts are right before the first timer tick arrives.
        UpdateAndRefresh();

        // The days panel appears only when the event has a days list.
        DaysPanel.gameObject.SetActive(eventInHubDTO.days != null);
        if (eventInHubDTO.days != null)
        {
            DaysPanel.Init(eventInHubDTO.id, eventInHubDTO.days, -1, false, eventInHubDTO.participating, false, false);
        }

        // Closing the container unsubscribes from the timer, so a closed window stops refreshing
        // this entry.
        Container.OnClosed += () =>
        {
            Release();
        };
    }

    /// <summary>
    /// Release runs here too. Removing a handler that is no longer attached does nothing, so
    /// running it after OnClosed is harmless.
    /// </summary>
    private void OnDestroy()
    {
        Release();
    }

    public override void Release()
    {
        @_.Timer.onEachSecond -= Timer_onEachSecond;
    }

    /// <summary>
    /// Picks the state from the time values. A time to begin above 0 means waiting; otherwise a
    /// time to end above 0 means running; otherwise the event is finished. The label starts as the
    /// encouragement text, may be replaced by the fee text or the finished label, and is written
    /// once at the end. Example: begin 0, end 120, not participating and an entry set gives the
    /// running look, the fee text and the currency icon.
    /// </summary>
    private void UpdateAndRefresh()
    {
        string Encouragment = GetLockit("fls.fish.event.hub.encouragement");
        CurrencyTakePart.gameObject.SetActive(false);
        // Unity makes a destroyed component compare equal to null, so a tick that arrives after
        // destruction skips the state choice.
        if(this != null)
        {
            if (EventInHubDTO.GetTimeToBegin() > 0)
            {
                SetWaitingToStart();
            }
            else if (EventInHubDTO.GetTimeToEnd() > 0)
            {
                SetIsRunning();
                if (!EventInHubDTO.participating && EventInHubDTO.entry != null)
                {
                    var cur = Currency.FromId(EventInHubDTO.entry.currency);
                    // The {fee} and {fee_currency} placeholders get the shortened fee value and
                    // the currency's Geritive form.
                    Encouragment = GetLockit("fls.fishery.info.competition.enter.tooltip_enabled").Replace("{fee}", EventInHubDTO.entry.value.Shorten()).Replace("{fee_currency}", cur.Geritive);
                    CurrencyTakePart.gameObject.SetActive(true);
                    CurrencyTakePart.sprite = cur.GetSprite();
                }
            }
            else
            {
                SetIsFinished();
                Encouragment = GetLockit("str.fls.album.splashscreen.button.label");
            }
        }

        TextTakePart.text = Encouragment;
    }

    /// <summary>
    /// UpdateAndRefresh writes the label again, with the same key, right after this returns.
    /// </summary>
    private void SetIsFinished()
    {

        TextFinish.text = GetLockit("fls.championship.finished");
        TextTakePart.text = GetLockit("str.fls.album.splashscreen.button.label");
        MakeAllGray(true);
        EnableTakePart(false);


    }

    /// <summary>
    /// Passing false sets a null material, which gives the images Unity's default UI material back.
    /// </summary>
    private void MakeAllGray(bool makeGray)
    {
        var graySystem = makeGray ? @_.GetSystem<GraphicsSystem>().Grayscale : null;
        ImageBackground.material = graySystem;
        ImageWithoutMask.material = graySystem;
        ImageHeader.material = graySystem;
        ImageTakePart.material = graySystem;
    }

    private void SetIsRunning()
    {

        // The seconds left go into a TimeSpan for formatting. For example, 3725 becomes 1 hour, 2
        // minutes and 5 seconds.
        TextFinish.text = GetLockit("fls.fish.event.hub.end") + " " + Util.Timespan(new TimeSpan(0, 0, EventInHubDTO.GetTimeToEnd()));
        MakeAllGray(false);
        EnableTakePart(true);

    }

    private void SetWaitingToStart()
    {

        // Same as the running text, but it counts down to the start instead.
        TextFinish.text = GetLockit("fls.fish.event.hub.begin") + " " + Util.Timespan(new TimeSpan(0, 0, EventInHubDTO.GetTimeToBegin()));
        MakeAllGray(true);
        EnableTakePart(false);

    }

    /// <summary>
    /// Hides or shows the whole take-part object, not only its interaction.
    /// </summary>
    private void EnableTakePart(bool v)
    {
        TakePart.SetActive(v);
    }

    private void Timer_onEachSecond()
    {
        UpdateAndRefresh();
    }

    /// <summary>
    /// On a first-time login the tap is logged to Google Analytics. When sendQueue is set, a second
    /// event is logged under a category that carries the click queue value.
    /// </summary>
    public void OnTakePartClick()
    {
        if(@_.GetSystem<LoginSystem>().firstTime){
            @_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(new EventHitBuilder().SetEventCategory("FirstTime").SetEventAction("TakePartInEventButton"));
            if(@_.Initializer.sendQueue){
                @_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(new EventHitBuilder().SetEventCategory("FirstTimeAction" + @_.Initializer.clicksQueue).SetEventAction("TakePartInEventButton"));
            }
        }

        // A profile level that fails the event's level restrictions stops here with a message, and
        // nothing is sent.
        if (!EventInHubDTO.levels.CheckRestrictions(@_.Model.Profile.level))
        {
            @_.WindowsManager.OpenWindow<MessageSmallWindow>(addToQueue:false).Init(OftenUsedLockits.GetLockit("facepalmHeadernotEnoughLevel"));
            return;
        }

        // Already joined and ended events open straight away with no payment; a Blackjack event opens
        // through the room system, which keeps its id for playing again.
        if (EventInHubDTO.participating || EventInHubDTO.GetTimeToEnd() < 0)
        {
            EventInHubDTO._Type.OpenEvent(EventInHubDTO.id);
        }
        else if(EventInHubDTO._Type == EventInHubDTO.Type.Blackjack)
        {
            @_.GetSystem<RoomSystem>().GetEventWithRooms(RoomSystem.RoomType.blackJack, EventInHubDTO.id);
        }
        else
        {
            // Any other case asks the player to confirm the entry fee, then sends the join request
            // that matches the event type. Lottery asks for the lottery event itself, not an enter
            // call. A type with no branch only closes the popup. A free event, with no entry, asks
            // the same for 0 gold.
            EntryDTO entry = EventInHubDTO.entry ?? new EntryDTO { currency = Currency.Gold.Id };
            // The confirm action closes the popup first and then sends the request. Each reply
            // goes to UpdateEvent.
            YesNoCurrencyWindow popup = @_.WindowsManager.OpenWindow<YesNoCurrencyWindow>(addToQueue:false);
            popup.init(GetLockit("goldConfirmationMessage"), GetLockit("confirmPopupYesLabel"), Currency.FromId(entry.currency), entry.value, (Action)(() =>
            {
                @_.WindowsManager.CloseWindow(popup, addToQueue:false);
                if (EventInHubDTO._Type == EventInHubDTO.Type.Seasonal)
                {
                    // The enter request carries only the event id; the returned event replaces
                    // this event's entry in the hub.
                    @_.Endpoints.SendAndRespond<EventInHubDTO>(MessageType.ENTER_SEASONAL_EVENT, new object[]
                {
                    EventInHubDTO.id,
                }, true, (msg) =>
                {
                    UpdateEvent(msg);
                });
                }
                else if (EventInHubDTO._Type == EventInHubDTO.Type.Short)
                {
                    @_.Endpoints.SendAndRespond<EventInHubDTO>(MessageType.ENTER_SHORT_EVENT, new object[]
                {
                    EventInHubDTO.id,
                }, true, (msg) =>
                {
                    UpdateEvent(msg);
                });
                }
                else if (EventInHubDTO._Type == EventInHubDTO.Type.Album)
                {
                    @_.Endpoints.SendAndRespond<EventInHubDTO>(MessageType.ENTER_ALBUM_EVENT, new object[]
                {
                    EventInHubDTO.id,
                }, true, (msg) =>
                {
                    UpdateEvent(msg);
                });
                }
                else if(EventInHubDTO._Type == EventInHubDTO.Type.Donate)
                {
                    @_.Endpoints.SendAndRespond<EventInHubDTO>(MessageType.ENTER_DONATE_EVENT, new object[]
                {
                    EventInHubDTO.id,
                }, true, (msg) =>
                {
                    UpdateEvent(msg);
                });
                }
                else if(EventInHubDTO._Type == EventInHubDTO.Type.Lottery)
                {
                    // The reply is a LotteryEventDTO. UpdateEvent accepts it because that type
                    // derives from EventInHubDTO.
                    @_.Endpoints.SendAndRespond<LotteryEventDTO>(MessageType.GET_LOTTERY_EVENT, new object[]
                    {
                        EventInHubDTO.id
                    }, true, (msg) =>
                    {
                        UpdateEvent(msg);
                    });
                }
                else if(EventInHubDTO._Type == EventInHubDTO.Type.Magazine)
                {
                    @_.Endpoints.SendAndRespond<EventInHubDTO>(MessageType.ENTER_MAGAZINE_EVENT, new object[]
                    {
                        EventInHubDTO.id
                    }, true, (msg) =>
                    {
                        UpdateEvent(msg);
                    });
                }
            }));
        }
    }

    /// <summary>
    /// A null reply changes nothing. Otherwise the open HubSplash, if there is one, swaps in the
    /// returned event and rebuilds its list.
    /// </summary>
    private void UpdateEvent(EventInHubDTO msg)
    {
        if (msg != null)
        {
            HubSplash hubSplash = @_.WindowsManager.GetWindow<HubSplash>();
            if (hubSplash != null)
            {
                hubSplash.RefreshOne(msg);
            }
        }
    }

}
