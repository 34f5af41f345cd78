/*
 * Confirmation dialog for buying more trophy slots. init stores the next tier's cost and fills the
 * title and message texts. confirmBuy needs init to have run first, and then either buys through
 * TrophiesSystem or sends the player to buy more gold.
 */
using System;
using UnityEngine;

public class AddTrophiesSlotsMsg : WindowComponent
{
	private NextTrophiesCostDTO next;

	public void init(NextTrophiesCostDTO n)
	{
		next = n;

		GetElementByName<UnityEngine.UI.Text>("textTitle").text = GetLockit("trophyBuyMoreTitle");
		string message = GetLockit("trophyBuyMoreQuestion").Replace("{limit}", n.limit.ToString()).Replace("{gold}", n.gold.ToString()).Replace("{xp}", n.xp.ToString());
		GetElementByName<UnityEngine.UI.Text>("textMessage").text = message;

		GetElementByName<UnityEngine.UI.Text>("textOk").text = "Ok";
	}

	public void confirmBuy()
	{
		// Both branches close this dialog first. The purchase is requested only when the gold
		// balance covers next.gold; for example, 50 gold against a cost of 80 opens
		// BuyMoreCurrencyWindow for gold instead.
		if (_.Model.Profile.GetAmount(Currency.Gold) >= next.gold)
		{
			onBackClick();
			_.GetSystem<TrophiesSystem>().buyMoreTrophies(next);
		}
		else
		{
			onBackClick();
			BuyMoreCurrencyWindow buyMoreCurrency = _.WindowsManager.OpenWindow<BuyMoreCurrencyWindow>();
			buyMoreCurrency.fillWithData(Currency.Gold);
		}
	}
}
