/*
 * Fills the BlackjackElminated window from a BlackjackMessageDTO with the event name, the entry's
 * score and weight limit as weight strings, and the player's ranking slot. Init also rewires the
 * avatar button to open the local player's profile and the club button to open a club window.
 * playAgain closes the window and then asks RoomSystem for the blackjack event with its rooms.
 */
using Assets.Scripts.Game.Extensions;
using Assets.Scripts.Game.Util;
using UnityEngine;
using UnityEngine.UI;

public class BlackjackElminated : WindowComponent
{
	private int? clubId;

	[SerializeField]
	private Text eventNameText;

	[SerializeField]
	private Text scoreText;

	[SerializeField]
	private Text limitText;

	[SerializeField]
	private RankingSlot yourSlot;

	[SerializeField]
	private Button avatarButton;

	[SerializeField]
	private Button clubbutton;

	public void Init(BlackjackMessageDTO bj)
	{
		// clubId is reset on every Init and taken from the local profile's club, not from
		// bj.entry; with no club it stays null and the club button does nothing.
		this.clubId = null;
		if (_.Model.Profile.clubInfo != null)
		{
			this.clubId = _.Model.Profile.clubInfo.id;
		}
		this.SetLockits();
		this.eventNameText.text = bj.name;
		this.scoreText.text = WeightUtil.GetWeightString(bj.entry.result.score);
		this.limitText.text = WeightUtil.GetWeightString(bj.entry.result.weight);
		this.yourSlot.InitForBlackjack(bj.entry, null, false, true);
		// Listeners are cleared first, so repeated Init calls do not stack handlers.
		this.avatarButton.onClick.RemoveAllListeners();
		this.avatarButton.onClick.AddListener(delegate
		{
			_.GetSystem<ProfileCategoriesSystem>().OpenProfileCategories(_.GetSystem<LoginSystem>().portalId, null);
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

	public void playAgain()
	{
		this.onBackClick();
		_.GetSystem<RoomSystem>().GetEventWithRooms(RoomSystem.RoomType.blackJack, -1);
	}
}
