/*
 * Shows a small message with an optional reward slot. Both Init overloads set the message text
 * through PreInit. They show the reward container only when a reward is given, and then fill its
 * RewardInfoSlot. Subclasses change which container is toggled by overriding
 * GetRewardSlotInfoContainerName.
 */
using UnityEngine;
using UnityEngine.UI;
using Valdavio;

// Класс реализует отдельное окно с маленьким сообщением
public class MessageSmallWindow : WindowComponent
{
    public virtual void Init(string txt, string imageUrl = null, int amount = 0)
    {
        PreInit(txt);

        GetElementByName(GetRewardSlotInfoContainerName()).SetActive(imageUrl != null);

        if (imageUrl != null)
        {
            // The second argument is amount > 0, so the default amount of 0 passes false.
            GetElementByName<RewardInfoSlot>("rewardInfoSlot").FillWithData(imageUrl,  amount > 0,  amount);
        }
    }

    

    public virtual void Init(string txt, Currency c, long amount, ItemContext context)
    {
        PreInit(txt);

        

        GetElementByName(GetRewardSlotInfoContainerName()).SetActive(c != null);

        if (c != null)
        {
            GetElementByName<RewardInfoSlot>("rewardInfoSlot").Init(new CurrencyAmount(c, amount), context);
        }
    }

    public virtual void SetTitleText(string title)
    {
        Debug.Log("MessageSmallWindow: Unable to set title");
    }

    protected virtual string GetRewardSlotInfoContainerName()
    {
        return "leftSide";
    }

    private void PreInit(string txt)
    {
        // The true argument lets the lookup return null, so the close button is shown only where
        // it exists.
        var btnClose = GetElementByName("btnCloseSmallMessage", true); 
        if (btnClose != null)
        {
            btnClose.SetActive(true);
        }
        GetElementByName<Text>("textMessage").text = GetLockit(txt);
    }
}
