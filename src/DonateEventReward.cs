/*
 * Reward window that fills its prize view with a level and reward, then captions any child
 * fullscreen window.
 */
using UnityEngine;

public class DonateEventReward : WindowComponent
{
	public EventProgressPrizeWindow rewardWindow;

	public virtual void Init(int level, EventRewardDTO reward)
	{
		rewardWindow.Fill(level, reward);

		FullscreenWindow fullscreenWindow = GetComponentInChildren<FullscreenWindow>();
		if (fullscreenWindow != null)
		{
			fullscreenWindow.Init(GetLockit("fls.donate.event.threshold.next"), this);
		}
	}
}
