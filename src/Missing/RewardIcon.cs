using System;
using UnityEngine;

/// <summary>
/// One day's icon of the daily bonus popup (DailyBonusPopupWindow). Declared from its caller; not written yet.
/// </summary>
public class RewardIcon : MonoBehaviour
{
	public enum Status
	{
		Inactive,
		Active,
		Visited
	}

	public void fillWithData(Status status, int day, Sprite sprite)
	{
		throw new NotImplementedException();
	}
}
