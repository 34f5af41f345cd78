/*
 * Shows the player's talent points and an info button, after applying the element's localized
 * texts. The button's icon and action come from the given pair.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TalentPointsAndInfo : WindowElement
{
	public InjectPrefab ButtonInfo;
	public Text TalentPointsAmount;

	public void Init(int yourTalentPoints, Pair<ButtonIcon, Action> buttonPair)
	{
		SetLockits();
		ButtonInfo.GetComponentFromInstance<SmallButton>().Init(buttonPair.first, buttonPair.second);
		TalentPointsAmount.text = yourTalentPoints.ToString();
	}
}
