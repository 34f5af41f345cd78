using System;

/// <summary>
/// Fills a PlayersCurrencyView with a currency and amount, and an optional button (icon and action);
/// callers only construct it. Declared from its callers (Shop, ChooseMainAccountSlotController); not written yet.
/// </summary>
public class PlayersCurrencyController
{
	public PlayersCurrencyController(PlayersCurrencyView view, Currency currency, long amount, Pair<ButtonIcon, Action> button)
	{
		throw new NotImplementedException();
	}
}
