/*
 * A labelled panel for tuning one float value in steps of ±0.1 and ±1. It never holds the value
 * itself. Each step goes through the caller's delegate, which applies the change and returns the
 * new value, and the panel then displays that result.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649

public class PanelParameterAnimation : WindowComponent
{
	public delegate float ChangeAmount(float amount);

	/// <summary>
	/// changeAmount(0) is called once to read the current value for display without changing it.
	/// Each button's listeners are replaced, so calling Init again rebinds the buttons to the new
	/// delegate.
	/// </summary>
	public void Init(ChangeAmount changeAmount, string text)
	{
		GetElementByName<Text>("TextName").text = text;
		ChangeValue(changeAmount(0.0f));

		var minusOneTenth = GetElementByName<Button>("ButtonMinusOneTenth");
		minusOneTenth.onClick.RemoveAllListeners();
		minusOneTenth.onClick.AddListener(() => ChangeValue(changeAmount(-0.1f)));

		var minusOne = GetElementByName<Button>("ButtonMinusOne");
		minusOne.onClick.RemoveAllListeners();
		minusOne.onClick.AddListener(() => ChangeValue(changeAmount(-1)));

		var plusOne = GetElementByName<Button>("ButtonPlusOne");
		plusOne.onClick.RemoveAllListeners();
		plusOne.onClick.AddListener(() => ChangeValue(changeAmount(1)));

		var plusOneTenth = GetElementByName<Button>("ButtonPlusOneTenth");
		plusOneTenth.onClick.RemoveAllListeners();
		plusOneTenth.onClick.AddListener(() => ChangeValue(changeAmount(0.1f)));
	}

	private void ChangeValue(float value)
	{
		// One decimal at most, so 0.5 shows as "0.5" and 0 as "0".
		GetElementByName<Text>("TextValue").text = value.ToString("0.#");
	}
}
