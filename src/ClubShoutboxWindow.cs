/*
 * Club shoutbox tab that rebuilds the message list from a fetch result, shows the player's buff
 * points and drives the ask-for-gift button with its cooldown timer. FillWithData destroys the old
 * rows and reverses the shouts. It then starts one profile request for all needed portal ids,
 * creates a ChatElement for each visible shout, and passes the profiles to every row once the
 * request completes. The pending request is cancelled when the window is destroyed. After sending
 * a shout or a gift request, the tab refreshes when the server replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRARIMEX;
using UnityEngine;
using UnityEngine.UI;

public class ClubShoutboxWindow : SingleTab
{
    private int ClubId;
    /// <summary>
    /// Holds the rows built by the latest FillWithData. The profile callback walks this list, so it
    /// is cleared together with the destroyed rows.
    /// </summary>
    private readonly List<ChatElement> ChatElements = new List<ChatElement>();
    private CachedFuture<SocialPlayerProfile> Future;

    public ClubShoutboxWindow()
    {
    }

    internal void FillWithData(ShoutboxFetchDTO shoutboxFetch, int clubId)
    {
        ClubId = clubId;
        foreach (Transform child in GetElementByName("shoutboxMessages").transform)
        {
            Destroy(child.gameObject);
        }

        ChatElements.Clear();

        // The reversed order is both the display order and the list that each shout inspects in
        // showOnChat and init.
        var tmpList = shoutboxFetch.shoutbox.Reverse();
        this.GetElementByName<Text>("giftsToSendNumberText").text = string.Empty + @_.Model.Profile.clubPersonal.buff.points;

        // Distinct removes ids that several shouts share, so each profile is requested once.
        var portalIds = tmpList
            .SelectMany((Func<ShoutDTO, IEnumerable<string>>) ChatElement.getNeededPortalIds)
            .Distinct()
            .ToList();
        Future = @_.GetSystem<LoginSystem>().GetProfiles(portalIds);

        foreach (ShoutDTO shoutDTO in tmpList)
        {
            var show = shoutDTO.showOnChat(tmpList);
            if (!show)
            {
                continue;
            }

            var chatElement = GetElementByName("shoutboxMessages").AddSubWindow<ChatElement>();
            chatElement.init(shoutDTO, ClubId, tmpList, this);
            ChatElements.Add(chatElement);
        }

        // The rows exist before this callback is attached. A null profile list leaves their
        // placeholders unfilled.
        Future.then(tmp =>
        {
            if (tmp != null)
            {
                foreach (var chatElement in ChatElements)
                {
                    chatElement.fillSocialData(tmp);
                }
            }
        });
        GetElementByName<Text>("textPages2").text = GetLockit("fls.club.manage.club_buff_points.header");
        GetElementByName<Text>("askForGiftText").text = GetLockit("fls.club.manage.members.button_request");
        var buff = @_.Model.Profile.clubPersonal.buff;
        // A positive remaining request duration means the cooldown is running. The button is then
        // disabled, and its label shows the localized caption with the timer's readable remaining
        // time on a second line. When the timer ends, the whole tab refreshes.
        var coolingDown = buff.request != null && buff.request.duration > 0;
        if (!coolingDown)
        {
            GetElementByName<Button>("askForGiftButton").interactable = true;
            return;
        }

        GetElementByName<Button>("askForGiftButton").interactable = false;
        GetElementByName<TimerComponent>("askForGiftButton")
            .initAndStart(buff.request.duration, humanReadable =>
            {
                GetElementByName<Text>("askForGiftText").text = GetLockit("fls.club.manage.members.button_request") +
                                                                "\n" + humanReadable;
            });
        GetElementByName<TimerComponent>("askForGiftButton").onEnd += RefreshMe;
    }

    void OnDestroy()
    {
        if (Future != null)
        {
            Future.cancel();
        }
    }

    /// <summary>
    /// The request carries an empty string as its only argument, and any reply triggers a refresh.
    /// </summary>
    public void onAskForGiftClicked()
    {
        @_.Endpoints.SendAndRespond<SuccessDTO>(MessageType.SEND_CLUB_GIFT_REQUEST_MESSAGE, new object[] {string.Empty},
            true,
            msg => { RefreshMe(); });
    }

    /// <summary>
    /// When the bonus is available, one of two lottery windows opens, chosen by the payments
    /// redesign flag. Otherwise the goldpack shop opens.
    /// </summary>
    public void onSupportYourClubClicked()
    {
        @_.Endpoints.SendAndRespond(MessageType.CLUB_BONUS_AVAILABLE, null,
            true,
            (AvailableDTO dto) =>
            {
                if (dto.available)
                {
                    if (@_.Model.IsPaymentsRedesignOn)
                    {
                        @_.WindowsManager.OpenWindow<GoldpackLotteryNew>().InitFromClubShoutbox();
                    }
                    else
                    {
                        @_.WindowsManager.OpenWindow<GoldpackLottery>().InitFromClubShoutbox();
                    }
                }
                else
                {
                    @_.GetSystem<PaymentsSystem>().OpenGoldpacksWindow();
                }
            });
    }

    /// <summary>
    /// Empty input is not sent, but the prompt is moved to the bottom either way. The club id is
    /// sent as a string here.
    /// </summary>
    public void onSendChatButtonClicked()
    {
        var inputText = this.GetElementByName<InputField>("promptText");
        if (inputText.text != string.Empty)
        {
            @_.Endpoints.SendAndRespond<SuccessDTO>(MessageType.CLUB_SHOUT, new object[] {inputText.text, ClubId.ToString()},
                true,
                msg => { RefreshMe(); });
        }

        movePromptToBottom();
    }

    bool isPromptOnTop()
    {
        // The prompt counts as on top when it sits at sibling index 2 under its parent.
        return this.GetElementByName<Transform>("messagePrompt").GetSiblingIndex() == 2;
    }

    public void onPromptStartEditing()
    {
        movePromptToTop();
    }

    public void onPromptEndEditing()
    {
        movePromptToBottom();
    }

    private void movePromptToBottom()
    {
    }

    private void movePromptToTop()
    {
    }
}

public static class TransformExtensions
{
    /// <summary>
    /// Moves the transform by delta among its siblings. For example, index 3 with delta -1 becomes
    /// index 2.
    /// </summary>
    public static void ChangeIndex(this Transform t, int delta)
    {
        t.SetSiblingIndex(t.GetSiblingIndex() + delta);
    }
}
