using Assets.Scripts.Game.Components;
using Assets.Scripts.Game.Extensions;
using Assets.Scripts.Game.Util;
using Assets.Scripts.UI.Brarimex;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Final results screen: winner or loser ribbon, place, reward and ranked and eliminated lists.
/// </summary>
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
		PlayerBlackjackEntry[] list = msg.entries.list.ToArray<PlayerBlackjackEntry>();
		// A player counts as a winner when any reward currency amount is above zero; an empty
		// reward means loser.
		bool flag = (from c in msg.reward.Currencies.All()
		where c.amount > 0L
		select c).Any<CurrencyAmount>();
		GameObject[] array = this.winnerObjects;
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			gameObject.SetActive(flag);
		}
		GameObject[] array2 = this.loserObjects;
		for (int j = 0; j < array2.Length; j++)
		{
			GameObject gameObject2 = array2[j];
			gameObject2.SetActive(!flag);
		}
		string text = null;
		// Place is the 1-based index of the local player in list; first place gets a trailing dot,
		// e.g. index 0 gives "1." and index 2 gives "3".
		for (int k = 0; k < list.Length; k++)
		{
			if (list[k].portalId == msg.entry.portalId)
			{
				text = (k + 1).ToString();
				if (k == 0)
				{
					text += ".";
				}
				break;
			}
		}
		Text text2 = this.ribbonTextLoser;
		// If the local player is not in the list, text stays null and the placeholder is replaced
		// with an empty string.
		string text3 = base.GetLockit("str.fls.blackjack.event.finished.message").Replace("{place}", text);
		this.ribbonTextWinner.text = text3;
		text2.text = text3;
		this.scoreText.text = WeightUtil.GetWeightString(msg.entry.result.score);
		this.limitText.text = WeightUtil.GetWeightString(msg.entry.result.weight);
		if (flag)
		{
			// Only the first positive currency is shown, even when several are granted.
			CurrencyAmount currencyAmount = (from c in msg.reward.Currencies.All()
			where c.amount > 0L
			select c).First<CurrencyAmount>();
			this.rewardText.text = currencyAmount.amount.ToString();
			this.currencyImage.sprite = currencyAmount.Currency.GetSprite();
		}
		for (int l = 0; l < list.Length; l++)
		{
			int? num = default(int?);
			// firstSlot is a template cloned per row and destroyed afterwards, so Init can run
			// only once per instance.
			RankingSlot component = UnityEngine.Object.Instantiate<GameObject>(this.firstSlot, this.firstSlot.transform.parent).GetComponent<RankingSlot>();
			component.InitForBlackjack(list[l], (l + 1).ToString(), false, false);
			if (list[l].clubInfo != null)
			{
				num = new int?(list[l].clubInfo.id);
			}
			// Ranked rows and eliminated rows both pass the portal id.
			component.PlugInButtons(num, list[l].portalId);
		}
		UnityEngine.Object.Destroy(this.firstSlot);
		PlayerBlackjackEntry[] eliminated = msg.entries.eliminated;
		for (int m = 0; m < eliminated.Length; m++)
		{
			int? num2 = default(int?);
			RankingSlot component2 = UnityEngine.Object.Instantiate<GameObject>(this.firstElminatedSlot, this.firstElminatedSlot.transform.parent).GetComponent<RankingSlot>();
			component2.InitForBlackjack(eliminated[m], null, false, false);
			if (eliminated[m].clubInfo != null)
			{
				num2 = new int?(eliminated[m].clubInfo.id);
			}
			component2.PlugInButtons(num2, eliminated[m].portalId);
		}
		UnityEngine.Object.Destroy(this.firstElminatedSlot);
	}

	public void playAgain()
	{
		this.onBackClick();
		_.GetSystem<RoomSystem>().GetEventWithRooms(RoomSystem.RoomType.blackJack, -1);
	}
}
