/*
 * Routes an add-friend button press by login type: standalone sessions open the friend invite
 * window, guests see the Facebook connect teaser, and everyone else fetches invitable Facebook
 * friends behind a wait window that cannot be closed by hand. FillWithData passes its reward to a
 * virtual hook that subclasses override.
 */
using FacebookPlugin;
using System.Collections.Generic;
using UnityEngine;

public class ButtonAddFriend : WindowElement
{
	public void FillWithData(RewardDTO reward)
	{
		AddExtraElementsToView(reward);
	}

	protected virtual void AddExtraElementsToView(RewardDTO reward)
	{
	}

	public void onClick()
	{
		if (_.GetSystem<LoginSystem>().IsStandalone())
		{
			_.WindowsManager.OpenWindow<FriendInvite>(false);
		}
		else if (_.GetSystem<LoginSystem>().IsGuest())
		{
			_.WindowsManager.OpenWindow<ConnectWithFacebookTeaser>(false).Init();
		}
		else
		{
			_.WindowsManager.OpenWindow<WaitForServer>(false);
			((FacebookPlatform)_.GetSystem<LoginSystem>().CurrentPlatform).getInvitableFriends(delegate(List<SocialPlayerProfile> friends)
			{
				_.WindowsManager.CloseWindow<WaitForServer>();
				FacebookFriendsInvite facebookFriendsInvite = _.WindowsManager.OpenWindow<FacebookFriendsInvite>(false);
				facebookFriendsInvite.fillWithData(friends);
			});
		}
	}
}
