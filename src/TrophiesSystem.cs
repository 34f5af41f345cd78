/*
 * Sends the trophy requests and routes TrophiesDTO replies by message type: buying raises
 * onBuyTrophies, fetching opens the TrophiesAlone window with the fish that triggered it, and
 * adding raises onAddTrophy. Replies with any other message type are ignored.
 */
using App = _;
using UnityEngine;

public class TrophiesSystem : AGameSystem
{
	public delegate void OnBuyTrophies(TrophiesDTO msg);
	public delegate void OnAddTrophy();

	public event OnBuyTrophies onBuyTrophies;
	public event OnAddTrophy onAddTrophy;

	[SubscribeTo(typeof(TrophiesDTO))]
	public void onTrophiesDTOGet(BRARIMEX.MessageType mt, TrophiesDTO msg, JS.Data json = null, object data = null)
	{
		if(mt == BRARIMEX.MessageType.BUY_MORE_TROPHIES)
		{
			if(onBuyTrophies != null)
			{
				onBuyTrophies(msg);
			}
		}
		else if(mt == BRARIMEX.MessageType.GET_MY_TROPHIES)
		{
			var snp = App.WindowsManager.OpenWindow<TrophiesAlone>();
			// Data that is a CaughtFishDTO takes the first overload; anything else is cast to
			// NetFishingOutcomeDTO, matching the two getMyTrophies overloads, and any other
			// non-null type fails the cast.
			if(data is CaughtFishDTO)
				snp.fillWithData(msg, true, (CaughtFishDTO)data);
			else
				snp.fillWithData(msg, true, (NetFishingOutcomeDTO)data);
		}
		else if(mt == BRARIMEX.MessageType.ADD_TROPHY)
		{
			if(onAddTrophy != null)
			{
				onAddTrophy();
			}
		}
	}

	public void buyMoreTrophies(NextTrophiesCostDTO next)
	{
		// With too little gold nothing is sent and no event fires.
		if(App.Model.Profile.GetAmount(Currency.Gold) >= next.gold)
			Send(BRARIMEX.MessageType.BUY_MORE_TROPHIES, new object[]{next.id, next.gold}, true, null);
	}

	public void getMyTrophies(CaughtFishDTO caugthFish)
	{
		Send(BRARIMEX.MessageType.GET_MY_TROPHIES, new object[0], true, caugthFish);
	}

	public void getMyTrophies(NetFishingOutcomeDTO caugthFish)
	{
		Send(BRARIMEX.MessageType.GET_MY_TROPHIES, new object[0], true, caugthFish);
	}

	public void AddTrophy(CaughtFishDTO fish, int position)
	{
		// Arguments go in this order: fish id, the profile's last fishery id, fish weight, then
		// the position.
		Send(BRARIMEX.MessageType.ADD_TROPHY
		     , new object[]{fish.fishId, App.Model.Profile.lastFisheryId, fish.fishWeight, position}, true, null);
	}

}
