/*
 * Result subclass that shows the glow only when exactly one reward slot was built, and in that
 * case also turns off horizontal scrolling of the rewards list.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdRewardsResultNew : AdRewardsResult
{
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
