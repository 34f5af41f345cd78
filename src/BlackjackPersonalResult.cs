/*
 * Fills a personal blackjack result panel from one PlayerBlackjackEntry: a colored score, the
 * weight limit, the ranking slot and one ShowMeAFish instance per fish in the entry. The avatar
 * and club buttons are rewired to open that player's profile and, when a club id is known, their
 * club.
 */
using Assets.Scripts.Game.Components;
using Assets.Scripts.Game.Extensions;
using Assets.Scripts.Game.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BlackjackPersonalResult : WindowComponent
{
	[SerializeField]
	private Text scoreTextText;

	[SerializeField]
	private Text limitTextText;

	[SerializeField]
	private RectTransform fishesContent;

	[SerializeField]
	private RankingSlot rankingSlot;

	[SerializeField]
	private Button avatarButton;

	[SerializeField]
	private Button clubbutton;

	private int? clubId;

	[SerializeField]
	private Color normalColor;

	[SerializeField]
	private Color surrenderColor;

	[SerializeField]
	private Color overLimitColor;

	public void Init(PlayerBlackjackEntry person, bool didSurrender = false)
	{
		this.SetLockits();
		if (person.clubInfo != null)
		{
			this.clubId = person.clubInfo.id;
		}
		// A score above the weight limit gets the over-limit color even after a surrender; e.g.
		// score 12 with limit 10 is over the limit, while 10 with 10 uses the normal or surrender
		// color.
		if (person.result.score > person.result.weight)
		{
			this.scoreTextText.color = this.overLimitColor;
		}
		else
		{
			this.scoreTextText.color = ((!didSurrender) ? this.normalColor : this.surrenderColor);
		}
		this.scoreTextText.text = WeightUtil.GetWeightString(person.result.score);
		this.limitTextText.text = WeightUtil.GetWeightString(person.result.weight);
		this.rankingSlot.InitForBlackjack(person, null, false, false);
		GameObject prefab = _.WindowsManager.GetPrefab<ShowMeAFish>();
		foreach (LaconicFishDTO fish in person.entries)
		{
			UnityEngine.Object.Instantiate<GameObject>(prefab, this.fishesContent).GetComponent<ShowMeAFish>().Init(fish, true);
		}
		// Both button handlers capture person, so they act on the entry passed to this Init call.
		this.avatarButton.onClick.RemoveAllListeners();
		this.avatarButton.onClick.AddListener(delegate
		{
			_.GetSystem<ProfileCategoriesSystem>().OpenProfileCategories(person.portalId, null);
		});
		this.clubbutton.onClick.RemoveAllListeners();
		this.clubbutton.onClick.AddListener(delegate
		{
			if (this.clubId.HasValue)
			{
				_.GetSystem<ClubSystem>().OpenClubWindow(new ClubWindowOpenContextOther(this.clubId.Value), 0);
			}
		});
	}
}
