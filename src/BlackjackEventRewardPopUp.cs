/*
 * Shows a reward popup: it sets the localized title and fills the SlotsWheel with one
 * RewardInfoSlot per showable item of the reward.
 */
using Assets.Scripts.Game.Extensions;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BlackjackEventRewardPopUp : WindowComponent
{
	[SerializeField]
	private Text textTitleText;

	[SerializeField]
	private SlotsWheel Rewards;

	public void Init(RewardDTO reward)
	{
		this.textTitleText.text = base.GetLockit("mobile.rewardTitle");
		Debug.LogWarning(reward);
		this.Rewards.PopulateScroll<RewardInfoSlot>(delegate(int index, WindowElement slot)
		{
			(slot as RewardInfoSlot).Init(reward.GetShowables()[index], null);
		}, reward.GetShowables().Count, null);
	}
}
