/*
 * Requests the ad reward when the popup wakes and builds one RewardInfoSlot per showable item
 * under rewardItemsParent. It then reports the item count through the AfterInit hook. The button
 * handler hides the main screen's rewarded-ad icon, tells AdSystem the action fired and closes the
 * popup through onBackClick.
 */
using UnityEngine;
using I2.Loc;

public class AdRewardsPopUp : WindowComponent {

    [SerializeField]
    private Transform rewardItemsParent;

    public AdSystem.Source source;

    void Awake() {
        SetLockits();

        // The reply arrives through OnGetReward, and ShouldShowNewWaitStyle lets a subclass choose
        // the wait style.
        _.Endpoints.Send<RewardDTO>(BRARIMEX.MessageType.GET_AD_REWARD, null, true, null, OnGetReward, ShouldShowNewWaitStyle());
    }

    protected virtual bool ShouldShowNewWaitStyle() { return false; }

    /// <summary>
    /// A null reward leaves the popup empty and skips AfterInit.
    /// </summary>
    void OnGetReward(RewardDTO reward) {
        if (reward == null) {
            return;
        }

        var showables = reward.GetShowables();
        var prefabRewardItem = _.WindowsManager.GetPrefab<RewardInfoSlot>();

        int rewardCount = 0;
        foreach (var showable in showables)
        {
            GameObject.Instantiate(prefabRewardItem, rewardItemsParent).GetComponent<RewardInfoSlot>().Init(showable, null);
            ++rewardCount;
        }

        AfterInit(rewardCount);
    }

    public void OnClickButton() {
        if(this.source == null)
        {
            this.source = AdSystem.Source.MainScreenIconRewardedClicked;
        }

        var mainScreen = GetComponentInParent<Canvas>().GetComponentInChildren<MainScreenWindow>(true);
        mainScreen.GetElementByName("rewardedAddIcon", false).SetActive(false); 

        _.GetSystem<AdSystem>().ActionFired(AdSystem.Source.MainScreenIconRewardedClicked, null);

        onBackClick();
    }

    protected virtual void AfterInit(int rewardsCount) {   }

}
