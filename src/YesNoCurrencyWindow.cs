/*
 * A yes/no dialog that shows a currency icon and amount beside a custom yes label. When
 * requireCurrency is set and the balance is below the amount, the yes action is replaced by a
 * message naming the currency that is short.
 */
using System;
using BRARIMEX;
using UnityEngine.UI;

public class YesNoCurrencyWindow : YesNoWindow
{
	public void init(string message, string buttonText, Currency c, int amount, Action onYes, bool requireCurrency = false)
	{
		if (requireCurrency && _.Model.Profile.Currencies.Get(c) < (long)amount)
		{
			onYes = delegate()
			{
				_.WindowsManager.OpenWindow<MessageSmallWindow>(false).Init(GetLockit("tooPoorHeader").Replace("{currency}", c.Geritive), null, 0);
			};
		}
		Init(message, onYes, null);
		GetElementByName<Text>("yesButtonText", false).text = buttonText;
		GetElementByName<Image>("currencyImage", false).sprite = c.GetSprite();
		GetElementByName<Text>("currencyAmount", false).text = amount.ToString();
	}
}
