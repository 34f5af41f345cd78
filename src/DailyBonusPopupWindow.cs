using UnityEngine;
using UnityEngine.UI;

public class DailyBonusPopupWindow : WindowComponent
{
    private bool claimed = false;
    private int active;
    public Sprite[] sprites;
    public GameObject otherSide;
    private GameObject otherSideInstance;

    /// <summary>
    /// Day from the model is capped at 5, so every day past five shows as the last slot.
    /// </summary>
    public void FillWithData()
    {
        active = @_.Model.DailyBonus.day;
        if (active > 5)
        {
            active = 5;
        }

        // Slots named "smallReward (1)" to "smallReward (5)": earlier days are Visited, the
        // current one Active, later ones Inactive.
        for (var i = 1; i <= 5; i++)
        {
            var state = RewardIcon.Status.Inactive;
            var slot = this.GetElementByName<RewardIcon>("smallReward (" + i + ")");
            if (active == i)
            {
                state = RewardIcon.Status.Active;
                // The reverse side card is made under the active slot but stays hidden until
                // the claim's reward arrives.
                otherSideInstance = Instantiate(otherSide);
                otherSideInstance.transform.position = slot.transform.position;
                otherSideInstance.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                otherSideInstance.transform.SetParent(slot.transform);
                otherSideInstance.transform.localScale = Vector3.one;
                otherSideInstance.SetActive(false);
            }
            else if (i < active)
            {
                state = RewardIcon.Status.Visited;
            }

            // Days 1, 3 and 5 use sprites 0, 1 and 2, days 2 and 4 share sprite 3, and the active
            // day always uses sprite 4.
            var spr = this.sprites[i == 1 ? 0 : (i == 3 ? 1 : (i == 5 ? 2 : 3))];
            if (state == RewardIcon.Status.Active)
            {
                spr = this.sprites[4];
            }

            slot.fillWithData(state, i, spr);
        }

        GetElementByName<Text>("descBelow").text = GetLockit("mobile.dailyDescription");
        GetElementByName<Text>("descTop").text = GetLockit("mobile.getDaily");
        GetElementByName<Text>("okButtonText").text = GetLockit("str.fls.item.actions.posses.button_text");
    }

    /// <summary>
    /// The ok button: the first click claims the day's bonus, the next one closes the popup.
    /// </summary>
    public void onOkClick()
    {
        if (claimed)
        {
            onCloseClick();
            return;
        }
        claimed = true;
        GetSystem<DailyBonusSystem>().claim();
    }

    /// <summary>
    /// Shows only the first reward item, on the active day's reverse side; a claim with no items or
    /// no image leaves the popup unchanged.
    /// </summary>
    public void ReceiveClaim(DailyBonusRewardDTO msg)
    {
        if (msg == null || ArrayUtils.IsNullOrEmpty(msg.items))
        {
            return;
        }

        var item = @_.Model.ShopModel.GetItemById(msg.items[0].id);
        if (item == null || item.img_url == null)
        {
            return;
        }

        @_.TextureManager.SetTexture(GetElementByName<Image>("rewardIcon"), item.img_url);
        // Day label gets a "+" on day 5, since later days are capped there, e.g. day 7 reads as
        // "5+".
        GetText("osText").text = GetLockit("dailyBonusPopupDayLabel") + ' ' + active + (active == 5 ? "+" : string.Empty);
        otherSideInstance.SetActive(true);
    }
}
