/*
 * Adds one row per net fishing outcome to the grid, then scrolls the list to its top-right corner.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetFishingContentWindow : WindowComponent 
{
	public void init (NetFishingOutcomesDTO outcomes)
	{
        foreach (NetFishingOutcomeDTO outcome in outcomes.outcomes)
		{
			NetContentFishInfoSlotWindow win = GetElementByName("grid").AddSubWindow<NetContentFishInfoSlotWindow> ();
			win.Init(outcome);
		}
        GetElementByName<ScrollRect>("swipe").normalizedPosition = Vector2.one;
	}
}
