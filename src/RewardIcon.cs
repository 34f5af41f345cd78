using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One day's card of the daily bonus popup (DailyBonusPopupWindow): the day's picture, its
/// "Day n" label, and a mark for the day that is claimed today (active) or already past (visited).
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
		GetComponent<Image>().sprite = sprite;
		gameObject.GetText("dayText").text = _.GetSystem<LockitSystem>().GetLockit("dailyBonusPopupDayLabel") + ' ' + day;
		gameObject.GetElementByName("active").SetActive(status == Status.Active);
		gameObject.GetElementByName("visited").SetActive(status == Status.Visited);
	}
}
