/*
 * Shows one reward: the count as text and the currency's icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardSlot :  WindowElement {

	internal void FillWithData(Currency type, int count) {
		GetElementByName<UnityEngine.UI.Text>("text").text = "" + count;
		GetElementByName<UnityEngine.UI.Image>("panelIcon").sprite = type.GetSprite();
	}
}
