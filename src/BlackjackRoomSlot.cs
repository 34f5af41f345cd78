/*
 * One room row in the blackjack event list. Init copies a RoomTemplate into the texts: chip prize,
 * required level, minimum players and entry fee. It also keeps the id, the name and a description
 * with <br> turned into newlines. onPlayClick checks the level and then the fee before asking
 * RoomSystem to queue for the room, and onInfoClick shows the stored name and description.
 */
using Assets.Scripts.Game.Components;
using Assets.Scripts.Game.Extensions;
using Core.Lockit.Extension;
using System;
using BRARIMEX.Lockit;
using UnityEngine;
using UnityEngine.UI;

public class BlackjackRoomSlot : WindowElement
{
	public Text title;

	public Text winningPrize;

	public Text winningPrizeText;

	public Text neededLevel;

	public Text neededLevelText;

	public Text neededPlayers;

	public Text neededPlayersText;

	public Text playFee;

	public Text playText;

	public string id;

	public string roomName;

	public string description;

	private RoomTemplate room;

	public void Init(RoomTemplate _room)
	{
		this.room = _room;
		this.id = this.room.id;
		this.title.text = this.room.name;
		this.roomName = this.room.name;
		this.description = this.parseDescription(this.room.description);
		this.winningPrize.text = this.room.prize.Currencies.Get(Currency.Chip).ToString();
		this.winningPrizeText.text = base.GetLockit("mobile.eventRoom.winningPrize");
		this.neededLevel.text = this.room.requirements.from.ToString();
		this.neededLevelText.text = base.GetLockit("mobile.eventRoom.neededLevel");
		this.neededPlayers.text = this.room.capacity.min.ToString();
		this.neededPlayersText.text = base.GetLockit("mobile.eventRoom.playersNeeded");
		this.playText.text = base.GetLockit("mobile.eventRoom.enterRoom") + " " + this.room.fee.value.ToString();
	}

	public void onPlayClick()
	{
		// The level check runs first, so a player who fails both checks sees only the level
		// message; each failure opens a message window and returns without queuing.
		if (!this.room.requirements.CheckRestrictions(_.Model.Profile.level))
		{
			_.WindowsManager.OpenWindow<MessageSmallWindow>(false).Init(OftenUsedLockits.GetLockit("facepalmHeadernotEnoughLevel"), null);
			return;
		}
		// The fee is compared with the balance of the fee's own currency; e.g. a fee of 50 with 40
		// owned fails.
		if (_.Model.Profile.Currencies.Get(this.room.fee._currency) < this.room.fee.value)
		{
			string message = OftenUsedLockits.GetLockit("tooPoorHeader").Replace("{currency}", this.room.fee._currency.Geritive);
			_.WindowsManager.OpenWindow<MessageSmallWindow>(false).Init(message, null);
			return;
		}
		_.GetSystem<RoomSystem>().EnterQueue(RoomSystem.RoomType.blackJack, this.id);
	}

	public void onInfoClick()
	{
		_.WindowsManager.OpenWindow<RoomInfo>(false).Init(this.roomName, this.description);
	}

	internal string parseDescription(string description)
	{
		// Only the exact lowercase <br> tag is replaced.
		return description.Replace("<br>", "\n");
	}
}
