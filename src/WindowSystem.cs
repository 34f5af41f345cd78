/*
 * A game system for shared window helpers: back-button handling, opening the backpack, adding
 * avatars and listing reward slots in a container. The back handler is attached on login success
 * and removed on logout, so it only runs while logged in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WindowSystem : AGameSystem
{
	private void Start()
	{
		LoginSystem._OnLoginSuccess += onLoginSuccess;
		LoginSystem.onLogout += onLogout;
	}

	private void onLogout()
	{
		_.OnBackClick -= onBackClick;
	}

	private void onLoginSuccess()
	{
		_.OnBackClick += onBackClick;
	}

	/// <summary>
	/// Quits only when no window is open. Otherwise it does nothing here.
	/// </summary>
	public void onBackClick()
	{
		var topWindow = _.WindowsManager.GetWindowOnTop();
		if (topWindow == null)
		{
			_.quit();
		}
	}

	public void openBackpack()
	{
		GetSystem<BackpackSystem>().openBackpackMainCategories();
	}

	///--------[Avatar]--------//
	public T AddAvatar<T>(GameObject container, string avatarUrl, int level, string country, string portalId, int pointsEarned = -1, bool myAvatar = false,
		bool clickable = true) where T : AvatarWindow
	{
		var window = container.AddSubWindow<T>();
		window.Init(avatarUrl, level, country, portalId, pointsEarned, myAvatar, clickable);
		return window;
	}

	/// <summary>
	/// Unpacks the AvatarInfo fields into the main overload, in the same order.
	/// </summary>
	public T AddAvatar<T>(AvatarInfo avatarInfo, GameObject container,bool clickable = true) where T : AvatarWindow
	{
		return AddAvatar<T>(container, avatarInfo.photoUrl, avatarInfo.level, avatarInfo.country, avatarInfo.portalId, avatarInfo.pointsEarned, avatarInfo.myAvatar, clickable);
	}

	///--------[Rewards]--------//
	public void AddRewards(GameObject container, RewardDTO reward,bool ignoreBadges=false, int place = -1)
	{
		foreach (var showable in reward.GetShowables())
		{
			if (showable is BadgeDTO)
			{
				(showable as BadgeDTO).place = place;
				if (ignoreBadges)
					continue;
			}
			container.AddSubWindow<RewardInfoSlot>().Init(showable);
		}
	}
}
