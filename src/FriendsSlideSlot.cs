/*
 * Fills one slot of the friends slide with a sub-window whose type comes from the slot info:
 * either an avatar or one of the two add-friend buttons, which receive the slot's reward.
 */
using FacebookPlugin;
using System;
using BRARIMEX;
using UnityEngine.UI;

public class FriendsSlideSlot : WindowElement, IScroll<FriendsSlotInfo>
{
	public void Init(FriendsSlotInfo info, object[] args = null, Action callback = null)
	{
		WindowElement component = (WindowElement)GameObjectExtensions.AddSubWindow(base.gameObject, info.windowType);
		if (info.windowType == typeof(AvatarNew))
		{
			// An avatar is flagged as a Facebook avatar only when the current login platform is
			// Facebook.
			info.avatarInfo.fbAvatar = (_.GetSystem<LoginSystem>().CurrentPlatform is FacebookPlatform);
			((AvatarNew)component).Init(info.avatarInfo);
		}
		else if (info.windowType == typeof(ButtonAddFriend))
		{
			((ButtonAddFriend)component).FillWithData(info.reward);
		}
		else if (info.windowType == typeof(ButtonAddFriendRewarded))
		{
			((ButtonAddFriendRewarded)component).FillWithData(info.reward);
		}
		else
		{
			UnityEngine.Debug.LogErrorFormat("Unsupported type for FriendsSlideSlot: {0}!", new object[]
			{
				info.windowType.Name
			});
		}
		base.GetComponent<LayoutElement>().minHeight = (float)SlideFriends.slotHeight;
	}
}
