/*
 * Holds the text fields of the window that announces a lottery reward.
 */
using UnityEngine;
using UnityEngine.UI;
public class GotLotteryRewardWindow : WindowComponent
{
    public Text topText;
    public Text ribbonText;
    public Text msgText;
    public Text rewardsText;
    public Text okText;

    private void InitReward()
    {
    }
}
