/*
 * Sends an invite for the typed friend name through the standalone platform and shows the response
 * message in a small window; a domestic response also closes this window first.
 */
using FacebookPlugin;
using UnityEngine.UI;

public class FriendInvite : WindowComponent
{
    public void onClick()
    {
        ((StandalonePlatform) _.GetSystem<LoginSystem>().CurrentPlatform).inviteFriend(GetElementByName<InputField>("textFriendNameBlack").text, FriendInvited);
    }

    private void FriendInvited(InviteResponse resp)
    {
        if (resp.action == "domestic")
        {
            onBackClick();
        }

        MessageSmallWindow messageSmallWindow = _.WindowsManager.OpenWindow<MessageSmallWindow>(false);
        messageSmallWindow.Init(resp.message, (string)null, 0);
    }
}
