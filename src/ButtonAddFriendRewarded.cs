/*
 * Shows the reward attached to an add-friend button: gold, when there is any, as a currency icon
 * with an amount prefixed by a plus sign, and otherwise the image of the first reward item.
 */
using UnityEngine.UI;

public class ButtonAddFriendRewarded : ButtonAddFriend
{
	protected override void AddExtraElementsToView(RewardDTO reward)
	{
		if (reward != null)
		{
			GetElementByName("itemImage", false).SetActive(false);
			GetElementByName("currencyImage", false).SetActive(true);
			// Gold takes priority over items, so a reward of 50 gold plus items shows "+50" and
			// ignores the items.
			if (reward.Currencies.Get(Currency.Gold) > 0L)
			{
				addCurrencyReward(reward.Currencies.Get(Currency.Gold), "gold");
			}
			else if (reward.items != null && reward.items.Length > 0)
			{
				reward.items[0].ImageLoader.SetImage(GetElementByName<Image>("itemImage", false));
				GetElementByName("itemImage", false).SetActive(true);
				GetElementByName("currencyImage", false).SetActive(false);
			}
		}
	}

	private void addCurrencyReward(long amount, string name)
	{
		GetElementByName<Image>("currencyImage", false).sprite = Currency.FromId(name).GetSprite();
		GetElementByName<Text>("textAmount", false).text = "+" + amount;
	}
}
