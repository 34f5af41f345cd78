/*
 * Blackjack event ranking window. Init stores the player's club and sets the title and the top
 * panel, then fetches the player's own social profile to fill myProfileSlot. If the list has
 * players, it fetches their profiles, attaches each one by portal id, and fills the SlotsWheel
 * with one RankingSlot per player. The avatar and club buttons open the player's own profile and
 * club.
 */
using Assets.Scripts.Game.Extensions;
using Assets.Scripts.UI.Main;
using Core.Lockit.Extension;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EventBlackjackRank : WindowComponent
{
	[SerializeField]
	private RankingSlot myProfileSlot;

	[SerializeField]
	private Button avatarButton;

	[SerializeField]
	private Button clubbutton;

	private int? clubId;

	internal void Init(BJRankDTO rankDTO, int id)
	{
		if (rankDTO.me.clubInfo != null)
		{
			this.clubId = rankDTO.me.clubInfo.id;
		}
		this.GetElementByName<InjectPrefab>("bg", false).GetComponentFromInstance<FullscreenWindow>().Init(this.GetLockit("fls.event.blackjack.rank.description"), this, false);
		this.GetElementByName<InjectPrefab>("topTextAndButtonPanel", false).GetComponentFromInstance<TopTextAndButtonForBlackJackEventRank>().Init(this.GetLockit("mobile.eventRank.shadeText"), rankDTO.background);
		List<string> ids = (from p in rankDTO.players
		select p.portalId).ToList<string>();
		// Player ids are collected before the async calls; the player list is filled only after
		// both profile requests resolve, one after the other.
		_.GetSystem<LoginSystem>().getMyProfile().then(delegate(SocialPlayerProfile myProfile)
		{
			rankDTO.me.social = myProfile;
			this.myProfileSlot.InitForBlackJackRanking(rankDTO.me, rankDTO.me.reward != null);
			if (ids.Count > 0)
			{
				_.GetSystem<LoginSystem>().GetProfiles(ids).then(delegate(List<SocialPlayerProfile> socials)
				{
					for (int i = 0; i < rankDTO.players.Length; i++)
					{
						PersonDTO player = rankDTO.players[i];
						// A player with no matching profile keeps the social value it already had.
						player.social = (from s in socials
						where s.portalId == player.portalId
						select s).FirstOrDefault<SocialPlayerProfile>() ?? player.social;
					}
					base.GetComponent<SlotsWheel>().PopulateScroll<RankingSlot>(delegate(int index, WindowElement slot)
					{
						(slot as RankingSlot).InitForBlackJackRanking(rankDTO.players[index], rankDTO.players[index].reward != null);
						(slot as RankingSlot).PlugInButtons(rankDTO.players[index]);
					}, rankDTO.players.Length, null);
				});
			}
		});
		this.avatarButton.onClick.RemoveAllListeners();
		this.avatarButton.onClick.AddListener(delegate
		{
			_.GetSystem<ProfileCategoriesSystem>().OpenProfileCategories(rankDTO.me.portalId, null);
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
