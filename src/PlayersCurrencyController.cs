using System;

/// <summary>
/// Fills a PlayersCurrencyView with a currency and amount, and an optional button (icon and action);
/// without one the button is hidden. Callers only construct it (Shop, ChooseMainAccountSlotController).
/// </summary>
public class PlayersCurrencyController
{
	public PlayersCurrencyController(PlayersCurrencyView view, Currency currency, long amount, Pair<ButtonIcon, Action> button)
	{
		view.Icon.sprite = currency.GetSprite();
		view.Amount.text = ((int)amount).Shorten();
		view.Button.gameObject.SetActive(button != null);
		view.Button.onClick.RemoveAllListeners();
		if (button != null)
		{
			view.ButtonImage.sprite = _.GetSystem<GraphicsSystem>().GetButtonSprite(button.first);
			view.Button.onClick.AddListener(() => button.second());
		}
	}
}
