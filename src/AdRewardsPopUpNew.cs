/*
 * Popup variant that opts into the new wait style; after the rewards are laid out it shows the
 * glow only for a single reward and then also stops horizontal scrolling.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdRewardsPopUpNew : AdRewardsPopUp
{
    protected override bool ShouldShowNewWaitStyle() => true;

    protected override void AfterInit(int rewardsCount)
    {
        bool isOne = rewardsCount == 1;

        GameObject go = GetElementByName("glow");

        if (go != null)
        {
            go.SetActive(isOne);
        }
        
        var scrollRect = GetElementByName<ScrollRect>("rewards");

        if (scrollRect != null && isOne)
        {
            scrollRect.horizontal = false;
        }
    }
}
