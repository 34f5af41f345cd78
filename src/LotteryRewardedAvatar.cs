/*
 * Shows one lottery winner: the player's ranking slot with club info, and the reward they got.
 * Init fills the slot and wires three buttons. The OK button closes the window, the avatar opens
 * the player's profile categories, and the club button opens that club's window. InitReward then
 * shows either a cash amount in the given currency or one slot for each item reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LotteryRewardedAvatar : WindowComponent
{
    public RankingSlot personSlot;
    public Button okButton;
    public GameObject cashReward;
    public GameObject stuffReward;
    public Text cashRewardText;
    public Text textReq;
    public Image cashIcon;
    public Transform rewardsContainer;
    [SerializeField]
    private Button avatarButton;
    [SerializeField]
    private Button clubbutton;
    /// <summary>
    /// Read by the club button's listener when it is clicked, not when the listener is added.
    /// </summary>
    private int? clubId;
    private List<GameObject> rewardSlots = new List<GameObject>();
    public GameObject rewardSlot;

    public void Init(PlayerAvatarDTO player, Currency currency)
    {
        this.textReq.text = GetLockit("mobile.rewardTitle");
        this.okButton.onClick.AddListener(() => { @_.WindowsManager.CloseWindow(this, addToQueue: false); });
        this.personSlot.SetPlayerData(player);
        personSlot.SetClubInfo(player.clubInfo);
        // Old listeners are removed first, so calling Init again does not stack profile or club
        // handlers.
        avatarButton.onClick.RemoveAllListeners();
        avatarButton.onClick.AddListener((() => @_.GetSystem<ProfileCategoriesSystem>().OpenProfileCategories(player.portalId)));
        // A player with no club gives a null id, which makes the club button do nothing.
        clubId = player.clubInfo != null ? (int?)player.clubInfo.id : null;
        clubbutton.onClick.RemoveAllListeners();
        // The cast is reached only when clubId has a value.
        clubbutton.onClick.AddListener((() => { if (clubId != null) @_.GetSystem<ClubSystem>().OpenClubWindow(new ClubWindowOpenContextOther((int)clubId)); }));
        InitReward(player.reward, currency);
    }

    /// <summary>
    /// Previous slots are destroyed first. An empty item list shows the reward's amount in the
    /// passed currency; otherwise one RewardInfoSlot is created for each showable reward.
    /// </summary>
    private void InitReward(EventRewardDTO reward, Currency currency)
    {
        foreach (var go in rewardSlots)
        {
            Destroy(go);
        }
        rewardSlots.Clear();

        var normalCurrency = reward.items.Length == 0;
        cashReward.SetActive(normalCurrency);
        stuffReward.SetActive(!normalCurrency);
        if (normalCurrency)
        {
            cashRewardText.text = reward.Currencies.Get(currency).ToString();
            cashIcon.sprite = currency.GetSprite();
        }
        else
        {
            var all = reward.GetShowables();


            foreach (var showable in all)
            {
                var go = Instantiate(rewardSlot, rewardsContainer);
                rewardSlots.Add(go);
                go.GetComponent<RewardInfoSlot>().Init(showable);
            }
        }
    }
}
