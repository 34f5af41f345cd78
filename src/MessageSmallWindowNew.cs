/*
 * Variant of MessageSmallWindow that sets a title through GetLockit and toggles "rewardContainer"
 * instead of "leftSide" for the reward slot.
 */
using UnityEngine;
using UnityEngine.UI;
using Valdavio;

// Класс реализует отдельное окно с маленьким сообщением
public class MessageSmallWindowNew : MessageSmallWindow
{
    public override void SetTitleText(string title)
    {
        GetElementByName<Text>("textTitle").text = GetLockit(title);
    }

    protected override string GetRewardSlotInfoContainerName()
    {
        return "rewardContainer";
    }
}
