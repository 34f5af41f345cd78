/*
 * Renders one club shoutbox message and its gift request button. The owning window first collects
 * the portal ids from getNeededPortalIds for every shout and requests those profiles, then calls
 * init with the text from getMsg. Once the profiles arrive, fillSocialData puts names in place of
 * the {player} and {sender} placeholders and adds an avatar. Clicking the gift button asks the
 * server which buffs can be sent to the shout's player and lists them in a chooser popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRARIMEX;
using UnityEngine;
using UnityEngine.UI;

public class ChatElement : WindowElement
{
    private ShoutDTO shoutDTO;
    private int clubId;

    /// <summary>
    /// Collects the portal ids whose profiles this shout needs: the player id when the message has
    /// {player}, the sender id for {sender}, and the avatar id when fillAvatarPlaceholderWith
    /// returns one. The same id can appear more than once, and the caller removes duplicates with
    /// Distinct.
    /// </summary>
    public static List<string> getNeededPortalIds(ShoutDTO shoutDTO)
    {
        var fromThisElement = new List<string>();
        if (shoutDTO.msg.Contains("{player}"))
        {
            fromThisElement.Add(shoutDTO.pid);
        }

        if (shoutDTO.msg.Contains("{sender}"))
        {
            fromThisElement.Add(shoutDTO.sid);
        }

        var avatarPortalId = shoutDTO.fillAvatarPlaceholderWith();
        if (avatarPortalId != null)
        {
            fromThisElement.Add(avatarPortalId);
        }

        return fromThisElement;
    }

    private SingleTab parent;

    /// <summary>
    /// Keeps the shout, club id and owning tab for later button callbacks. The counter shows
    /// received over requested gifts, for example 2/5. The button is clickable only when fewer
    /// gifts were received than requested, this request was not already gifted by you, and it is
    /// not your own request.
    /// </summary>
    internal void init(ShoutDTO s, int clubId, IEnumerable<ShoutDTO> allShouts, SingleTab parent)
    {
        shoutDTO = s;
        this.clubId = clubId;
        this.parent = parent;
        this.GetElementByName<Text>("chatElementText").text = s.getMsg(allShouts);
        GetElementByName("giftButton").SetActive(shoutDTO.showGiftButton());
        var gotGifts = shoutDTO.getGiftsReceived(allShouts);
        GetText("giftButtonText").text = gotGifts + "/" + shoutDTO.requested;
        activateGiftButton(gotGifts < shoutDTO.requested && !shoutDTO.youHaveAlreadyGiftedThisRequest(allShouts) &&
                           !shoutDTO.isYourRequest());
    }

    /// <summary>
    /// Runs after the profiles load. A placeholder is replaced only when a matching profile exists,
    /// so an unknown id leaves the literal {player} or {sender} in the text. The avatar slot is
    /// hidden when no avatar is needed, and it stays visible but empty when that profile is
    /// missing.
    /// </summary>
    internal void fillSocialData(List<SocialPlayerProfile> profiles)
    {
        if (shoutDTO.msg.Contains("{player}"))
        {
            var portalId = shoutDTO.pid;
            var socialPlayerProfile = profiles.FirstOrDefault(t => t.getId() == portalId);
            if (socialPlayerProfile != null)
            {
                var text = GetElementByName<Text>("chatElementText");
                if (this != null && text!=null)
                {
                    text.text = text.text.Replace("{player}", socialPlayerProfile.getName());
                }
            }
        }

        if (shoutDTO.msg.Contains("{sender}"))
        {
            var portalId = shoutDTO.sid;
            var socialPlayerProfile = profiles.FirstOrDefault(t => t.getId() == portalId);
            if (socialPlayerProfile != null)
            {
                var text = GetElementByName<Text>("chatElementText");
                text.text = text.text.Replace("{sender}", socialPlayerProfile.getName());
            }
        }

        var avatarPortalId = shoutDTO.fillAvatarPlaceholderWith();
        GetElementByName("avatarPlaceholder").SetActive(avatarPortalId != null);
        if (avatarPortalId == null)
        {
            return;
        }

        var avatarSocialPlayerProfile = profiles.FirstOrDefault(t => t.getId() == avatarPortalId);
        if (avatarSocialPlayerProfile == null)
        {
            return;
        }

        @_.GetSystem<WindowSystem>().AddAvatar<AvatarWindow>(GetElementByName("avatarPlaceholder"),
            avatarSocialPlayerProfile.getPhotoURL(), 0, null, avatarPortalId);
    }

    private void activateGiftButton(bool activate)
    {
        this.GetElementByName<Button>("giftButton").interactable = activate;
    }

    /// <summary>
    /// Asks the server for a buff send request aimed at the shout's player. A null reply does
    /// nothing. A non-empty server message opens a message popup; otherwise any buffs open the
    /// chooser, and a reply with neither is only logged.
    /// </summary>
    public void onGiftButtonClicked()
    {
        @_.Endpoints.SendAndRespond(MessageType.CLUB_BUFF_SEND_REQUEST, new object[]
        {
            shoutDTO.pid, clubId
        },
            true,
            (BuffSendRequestDTO msg) =>
            {
                if (msg == null)
                {
                    return;
                }
                else if (msg.message != string.Empty)
                {
                    @_.WindowsManager.OpenWindow<MessageSmallWindow>().Init(msg.message);
                }
                else if (msg.buffs.Length > 0)
                {
                    showSelectBuffWindow(msg.buffs, shoutDTO.pid);
                }
                else
                {
                    Debug.LogError("I received strange buffSendRequest response. Message: " + msg.message +
                                   ", buffs count: " + msg.buffs.Length + ", can send: " + msg.canSend +
                                   ", pid: " +
                                   msg.pid);
                }
            });
    }

    /// <summary>
    /// Opens a popup that holds one RewardInfoSlot per buff, each filled with the buff, the target
    /// id and this club id.
    /// </summary>
    private void showSelectBuffWindow(BuffItemDTO[] buffs, string sendTo)
    {
        var popup = @_.WindowsManager.OpenWindow<MessageSmallElements>();
        popup.GetElementByName<GridLayoutGroup>("content").spacing = new Vector2(15, 15);
        popup.init(new SmallElementsContainerContext(GetLockit("fls.talentPath.choose"),
            (container) =>
            {
                foreach (var buff in buffs)
                {
                    var rewardInfo = container.AddSubWindow<RewardInfoSlot>();
                    rewardInfo.FillWithData(buff, sendTo, clubId);
                }
            }));
    }

    /// <summary>
    /// Sends the chosen buff to the target. On success it closes the chooser and asks the owning
    /// tab to refresh; a failed reply changes nothing.
    /// </summary>
    private void sendBuffTo(BuffItemDTO tmp, string sendTo)
    {
        @_.Endpoints.SendAndRespond(MessageType.CLUB_BUFF_SEND, new object[]
        {
            sendTo, clubId, tmp.id
        },
            true,
            (SuccessDTO msg) =>
            {
                if (msg.success)
                {
                    @_.WindowsManager.CloseWindow<MessageSmallElements>();
                    parent.RefreshMe();
                }
            }
        );
    }
}
