/*
 * Builds the blackjack event end screen from a BlackjackResultMessageDTO. The player counts as a
 * winner when any reward currency has a positive amount; this toggles the winner and loser object
 * groups and shows the first such currency with its amount. The local entry's place in the ranked
 * list goes into both ribbon texts. A RankingSlot is then cloned from a template for each ranked
 * and each eliminated player, and each template is destroyed after its loop. playAgain closes the
 * window and asks RoomSystem for the blackjack event with its rooms.
 */
using Assets.Scripts.Game.Components;
using Assets.Scripts.Game.Extensions;
using Assets.Scripts.Game.Util;
using Assets.Scripts.UI.Brarimex;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BlackjackResult : WindowComponent
{
	public GameObject[] winnerObjects;

	public GameObject[] loserObjects;

	public Text ribbonTextWinner;

	public Text ribbonTextLoser;

	public Text scoreText;

	public Text limitText;

	public Text rewardText;

	public Image currencyImage;

	public GameObject firstSlot;

	public GameObject firstElminatedSlot;

	public GameObject content;

	[SerializeField]
	private Button avatarButton;

	[SerializeField]
	private Button clubbutton;

	[SerializeField]
	private Button eliminAvatarButton;

	[SerializeField]
	private Button eliminClubbutton;

	private int? clubId;

	public void Init(BlackjackResultMessageDTO msg)
	{
		this.SetLockits();
		PlayerBlackjackEntry[] ranked = msg.entries.list.ToArray<PlayerBlackjackEntry>();
		// isWinner is true when at least one reward currency has an amount above zero; a reward
		// with only zero amounts or no currencies counts as a loss.
		bool isWinner = (from c in msg.reward.Currencies.All()
		where c.amount > 0L
		select c).Any<CurrencyAmount>();
		foreach (GameObject winnerObject in this.winnerObjects)
		{
			winnerObject.SetActive(isWinner);
		}
		foreach (GameObject loserObject in this.loserObjects)
		{
			loserObject.SetActive(!isWinner);
		}
		string place = null;
		// Place is the 1-based index of the local player in the ranked list; first place gets a
		// trailing dot, e.g. index 0 gives "1." and index 2 gives "3".
		for (int k = 0; k < ranked.Length; k++)
		{
			if (ranked[k].portalId == msg.entry.portalId)
			{
				place = (k + 1).ToString();
				if (k == 0)
				{
					place += ".";
				}
				break;
			}
		}
		// If the local player is not in the list, place stays null and the placeholder is replaced
		// with an empty string.
		string message = base.GetLockit("str.fls.blackjack.event.finished.message").Replace("{place}", place);
		this.ribbonTextWinner.text = message;
		this.ribbonTextLoser.text = message;
		this.scoreText.text = WeightUtil.GetWeightString(msg.entry.result.score);
		this.limitText.text = WeightUtil.GetWeightString(msg.entry.result.weight);
		if (isWinner)
		{
			// Only the first positive currency is shown; First cannot fail here because isWinner
			// already found one.
			CurrencyAmount currencyAmount = (from c in msg.reward.Currencies.All()
			where c.amount > 0L
			select c).First<CurrencyAmount>();
			this.rewardText.text = currencyAmount.amount.ToString();
			this.currencyImage.sprite = currencyAmount.Currency.GetSprite();
		}
		for (int l = 0; l < ranked.Length; l++)
		{
			int? clubId = null;
			// Each clone is parented beside the template so the rows share its layout parent;
			// place numbers start at 1.
			RankingSlot slot = UnityEngine.Object.Instantiate<GameObject>(this.firstSlot, this.firstSlot.transform.parent).GetComponent<RankingSlot>();
			slot.InitForBlackjack(ranked[l], (l + 1).ToString(), false, false);
			if (ranked[l].clubInfo != null)
			{
				clubId = ranked[l].clubInfo.id;
			}
			// Ranked rows and eliminated rows both pass the portal id.
			slot.PlugInButtons(clubId, ranked[l].portalId);
		}
		// The template is destroyed only after the loop, because every clone is instantiated from
		// it.
		UnityEngine.Object.Destroy(this.firstSlot);
		PlayerBlackjackEntry[] eliminated = msg.entries.eliminated;
		for (int m = 0; m < eliminated.Length; m++)
		{
			int? clubId = null;
			RankingSlot slot = UnityEngine.Object.Instantiate<GameObject>(this.firstElminatedSlot, this.firstElminatedSlot.transform.parent).GetComponent<RankingSlot>();
			// Eliminated rows get no place number.
			slot.InitForBlackjack(eliminated[m], null, false, false);
			if (eliminated[m].clubInfo != null)
			{
				clubId = eliminated[m].clubInfo.id;
			}
			slot.PlugInButtons(clubId, eliminated[m].portalId);
		}
		UnityEngine.Object.Destroy(this.firstElminatedSlot);
	}

	public void playAgain()
	{
		this.onBackClick();
		_.GetSystem<RoomSystem>().GetEventWithRooms(RoomSystem.RoomType.blackJack, -1);
	}
}
