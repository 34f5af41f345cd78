/*
 * Drives the main screen: currencies, level and experience bar, shop promo badges, quest and event
 * tooltips, the start-fishing panel and the rewarded ad icon. Awake subscribes to game events and
 * applies MainScreenMode.current, or the default mode, so a mode chosen before this window existed
 * still takes effect. Start then fills the initial values. OnEnable and OnDisable tie the
 * per-second tick and a few handlers to visibility, while OnDestroy removes what Awake added. Each
 * tick is passed on to the current mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using BrarimexCommon.UI;
using BrarimexCommon.Crosspromo;

public class MainScreenWindow : WindowComponent {
	GameObject tooltipEvent;
	/// <summary>
	/// Left anchor x of the experience bar centre, read once in Awake; setExp measures the bar from
	/// it.
	/// </summary>
	float baseExpX;
	public HideMotion panelTop;
	public HideMotion panelBottom;
	public HideMotion panelLeft;
	public HideMotion panelRight;

	[Header("Manage Components")]
	public LeftPanelButtons leftPanelButtons;
	public DynamicIconsLayout dynamicIconsLayout;
	public TopPanelController topPanelController;

	[SerializeField] GameObject panelStartFishing;
	public HideMotion bottomLeftCornerItems;
	public SlideFishes slideFishes;
	/// <summary>
	/// Handed to SuggestionSystem in Start.
	/// </summary>
	[SerializeField] List<SuggestionTarget> newTargets;

	/// <summary>
	/// Disabled in Awake when the screen is tall.
	/// </summary>
	[SerializeField] MonoBehaviour[] notActiveInTallScreen;
	[SerializeField] RectTransform dailyGift;
	[SerializeField] RectTransform fbButton;

	/// <summary>
	/// Found by name in Awake. Shown only when a reward is available and the top panel allows
	/// rewarded ads.
	/// </summary>
	GameObject rewardedIcon;

	void Awake() {
		rewardedIcon = GetElementByName("rewardedAddIcon", false);
		tooltipEvent = GetElementByName("tooltipEvent", false);
		GetElementByName("tooltipEvent", false).SetActive(false);
		baseExpX = this.GetElementByName<RectTransform>("expCenter", false).anchorMin.x;

		addEvents();
        // Force is needed here because current already equals the stored mode, which would
        // otherwise make InitMode return without configuring this new window.
        if (MainScreenMode.current == null) {
            MainScreenMode.defaultMode.InitMode(this);
        } else {
            MainScreenMode.current.InitMode(this, force:true);
        }

		// Tall-screen offsets are added, not set, so they rely on Awake running once per instance.
		if (_.WindowsManager.IsTallScreen) {
			var v = Vector3.up * 42;
			panelRight.transform.position += v;
			panelStartFishing.transform.position += v;

			dailyGift.anchoredPosition += new Vector2(0, 44);
			fbButton.anchoredPosition += new Vector2(0, 24);

			foreach(var m in notActiveInTallScreen) {
				m.enabled = false;
			}
		}   
	}

	void Start() {
		onFishingModeChanged();
		onProfileChanged();

		hideNotImplemented();

		updateShopBtnPromo();
		updateDailyBonus();

        // Hidden first and then re-evaluated at once. The subscription lets later availability
        // changes update it.
        rewardedIcon.SetActive(false);
        _.GetSystem<AdSystem>().UpdateRewardedIcon += EnableRewardedForBanknotesIcon;
        EnableRewardedForBanknotesIcon(AdSystem.Source.MainScreenIconRewardedClicked);

        var crosspromo = BrarimexCommon.MonoBehaviourSingleton<CrosspromoController>.get;
		crosspromo.IsCrosspromoActive = true;

		_.GetSystem<SuggestionSystem>().Init(newTargets);
	}

	void OnEnable() {
		QuestsSystem.onTooltipHide += hideTooltipQuest;
		PlayerProfileSystem.onFishingModeChanged += updateMagicFishIcon;
        // The per-second tick arrives only while the window is enabled.
        _.Timer.onEachSecond += OnEachSecond;

        updateMagicFishIcon();
	}

    void OnDisable() {
        QuestsSystem.onTooltipHide -= hideTooltipQuest;
        PlayerProfileSystem.onFishingModeChanged -= updateMagicFishIcon;
        _.Timer.onEachSecond -= OnEachSecond;
    }

    /// <summary>
    /// current is never null here because Awake always initialises a mode. While the rewarded icon
    /// is hidden, invoking AdSystem's UpdateRewardedIcon delegate reaches
    /// EnableRewardedForBanknotesIcon, so availability is re-checked every second.
    /// </summary>
    void OnEachSecond() {
        MainScreenMode.current.OnEachSecond(this);
        if (!rewardedIcon.activeSelf) {
            _.GetSystem<AdSystem>().UpdateRewardedIcon(AdSystem.Source.MainScreenIconRewardedClicked);
        }
    }

    public void AttachAvatar() {
        _.GetSystem<PlayerProfileSystem>().myAvatar = this.GetElementByName<AvatarNew>("avatarNew(Clone)", true);
    }

    /// <summary>
    /// Only the main-screen source changes the icon; calls with other sources do nothing. With no
    /// initial data the reward counts as unavailable. The top panel flag set by the mode can also
    /// keep the icon hidden.
    /// </summary>
    internal void EnableRewardedForBanknotesIcon(AdSystem.Source source) {
        var isRewardAvailable = _.GetSystem<AdSystem>().IsRewardAvailable(AdSystem.Source.MainScreenIconRewardedClicked);
        if (source == AdSystem.Source.MainScreenIconRewardedClicked) {
            if (_.InitialData == null) {
                isRewardAvailable = false;
            }
            Debug.Log((isRewardAvailable ? "Enable" : "Disable") + " rewarded for banknotes main screen");
            rewardedIcon.SetActive(isRewardAvailable && this.topPanelController.isRewardedAddPossible);
        }
        
    }

    /// <summary>
    /// The daily bonus and Facebook connect buttons exclude each other. The connect button shows
    /// only when no daily bonus is active and the login is a guest.
    /// </summary>
    public void updateDailyBonus() {
        GetElementByName("btnDaily", false).SetActive(_.Model.DailyBonus.active);
        GetElementByName("fbConnectButton", false).SetActive(!_.Model.DailyBonus.active && _.GetSystem<LoginSystem>().IsGuest());
        GetText("fbConnectAmountText").text = string.Format("+{0}", FacebookPlugin.FacebookPlatform.connectFbReward);
	}
   
    /// <summary>
    /// Unlike the OnEnable handlers, these stay subscribed while the window is disabled; each is
    /// removed in OnDestroy.
    /// </summary>
    void addEvents() {
        PlayerProfileSystem.OnProfileChanged += onProfileChanged;
        SettingsSystem.onSettingsChange += updateProfile;
        _.WindowsManager.OnWindowOpen += onWindowOpen;
		QuestsSystem.onTooltipHide += hideTooltipQuest;
		PlayerProfileSystem.onFishingModeChanged += onFishingModeChanged;
		FishingSystem.onMinigameClose += enableStartFishingBtn;
		FishingSystem.hidePanelStartFishing += hidePanelStartFishing;
		ChampionshipSystem.onSetChampionshipActive += setChampionshipActive;
		PromotionsSystem.onShopPromoStateChange += updateShopBtnPromo;
		_.Model.QuestsModel.eventQuestProgressed += onEventProgressed;
		_.Model.QuestsModel.eventQuestCompleted += onEventCompleted;
    }

	
	/// <summary>
	/// Adapts the settings-change event, which passes the settings system, into a full profile
	/// refresh.
	/// </summary>
	void updateProfile(SettingsSystem ss) {
		onProfileChanged ();
	}

	void OnDestroy() {
		PlayerProfileSystem.OnProfileChanged -= onProfileChanged;
        _.WindowsManager.OnWindowOpen -= onWindowOpen;
		QuestsSystem.onTooltipHide -= hideTooltipQuest;
		PlayerProfileSystem.onFishingModeChanged -= onFishingModeChanged;
		FishingSystem.onMinigameClose -= enableStartFishingBtn;
		FishingSystem.hidePanelStartFishing -= hidePanelStartFishing;
		ChampionshipSystem.onSetChampionshipActive -= setChampionshipActive;
		PromotionsSystem.onShopPromoStateChange -= updateShopBtnPromo;
		_.Model.QuestsModel.eventQuestProgressed -= onEventProgressed;
		_.Model.QuestsModel.eventQuestCompleted -= onEventCompleted;
		SettingsSystem.onSettingsChange -= updateProfile;
        _.GetSystem<AdSystem>().UpdateRewardedIcon -= EnableRewardedForBanknotesIcon;
    }

	/// <summary>
	/// Both promo panels start hidden; updateShopBtnPromo in Start then shows the right one.
	/// </summary>
	void hideNotImplemented() {
		GetElementByName("panelShopPromoDiscount", false).SetActive(false);
		GetElementByName("panelShopPromoAll", false).SetActive(false);
	}

	#region Events, Callbacks
	void onProfileChanged() {
		ProfileDTO profile = _.Model.Profile;
		setResources(profile);
		setLevel(profile.level);
		// Float division keeps the fraction, e.g. 30 exp of 120 gives 0.25 instead of integer 0.
		setExp((float)profile.exp / (float)profile.promotionExp);
        topPanelController.UpdateGems();
	}
		
	void onWindowOpen(WindowComponent wnd) {
    }

    public void refreshRewardedAdsButton() {
        EnableRewardedForBanknotesIcon(AdSystem.Source.MainScreenIconRewardedClicked);
    }

	void setChampionshipActive(bool active) {
		GetElementByName("panelChampionshipOpen", false).SetActive(active);
		if (active)
			this.GetElementByName<Text>("textChampionshipOpen", false).text = GetLockit("fls.championship.ribbon.opened");
	}

	/// <summary>
	/// Shows the finisher message in the shared event tooltip and starts hideEventProgress to close
	/// it after 6 seconds.
	/// </summary>
	void onEventCompleted() {
		GetText("textEvent").text = GetLockit("questMgrFinisherMsg");
		tooltipEvent.SetActive(true);
		_.AsyncCall(hideEventProgress());
	}

	/// <summary>
	/// Same tooltip and 6-second hide as onEventCompleted, with the progress message.
	/// </summary>
	void onEventProgressed() {
		GetText("textEvent").text = GetLockit("questMgrProgressQuestBaloon");
		tooltipEvent.SetActive(true);
		_.AsyncCall(hideEventProgress());
	}


	IEnumerator hideEventProgress() {
		yield return new WaitForSeconds(6);
		tooltipEvent.SetActive(false);
	}

	/// <summary>
	/// Resets both panels and then shows at most one. For a promotion for all, the all panel shows
	/// the value, e.g. 20 gives "-20%"; otherwise the discount panel shows.
	/// </summary>
	void updateShopBtnPromo() {
		GameObject panelShopPromoDiscount = GetElementByName("panelShopPromoDiscount", false);
		GameObject panelShopPromoAll = GetElementByName("panelShopPromoAll", false);
		panelShopPromoDiscount.SetActive(false);
		panelShopPromoAll.SetActive(false);

        ShopModel shop = _.Model.ShopModel;
		if (_.Model.ShopPromotion.Active) {
			if (shop.PromotionForAll) {
				panelShopPromoAll.SetActive(true);
				this.GetElementByName<Text>("textShopPromoAll", false).text = "-" + shop.PromotionValue + "%";
			} else
				panelShopPromoDiscount.SetActive(true);
		}
	}
				
	/// <summary>
	/// Longer amount strings are drawn smaller: up to 8 characters 0.55, 9 or 10 characters 0.5,
	/// over 10 characters 0.35. For example, a 9-character string gets 0.5.
	/// </summary>
	Vector3 getTextScale(string value) {
		float scaleCoef = 0.55f;
		if (value.Length > 8)
			scaleCoef = 0.5f;
		if (value.Length > 10)
			scaleCoef = 0.35f;
		return new Vector3(scaleCoef, scaleCoef, scaleCoef);
	}

    [SerializeField] Text textSilver;
    [SerializeField] Text textGold;
    [SerializeField] Text textGems;

    /// <summary>
    /// A null profile only logs an error and leaves the texts as they were. Returns this so calls
    /// can be chained.
    /// </summary>
    public MainScreenWindow setResources(ProfileDTO profile) {
		if (profile == null) {
			Debug.LogError("profile was null");
            return this;
        }
          

		string goldText = profile.GetAmount(Currency.Silver).Shorten();
        textSilver.text = goldText;
		textSilver.rectTransform.localScale = getTextScale(goldText);

		string gemText = profile.GetAmount(Currency.Gold).Shorten();
        textGold.text = gemText;
        textGold.rectTransform.localScale = getTextScale(gemText);

		string gem2Text = profile.GetAmount(Currency.Gems).Shorten();
        textGems.text = gem2Text;
        textGems.rectTransform.localScale = getTextScale(gem2Text);

        return this;
    }

    /// <summary>
    /// A stored template of 0 loads no fish image, so the previous texture stays.
    /// </summary>
    public void updateMagicFishIcon() {
        if(_.Model.ProfileModel.isEqMagic()) {
            GetElementByName("btnMagicFish", false).SetActive(true);
            int targetTemplate = _.Model.Profile.lastParametersForMagicItems;
            if(targetTemplate != 0) {
                ShopItemDTO fish = _.Model.FisheryModel.GetFish(targetTemplate, true);
                _.TextureManager.SetTexture(GetElementByName("panelImageFish", false), fish.big_img_url);
            }
        } else {
            GetElementByName("btnMagicFish", false).SetActive(false);
        }
    }

    /// <summary>
    /// The bar edge is baseExpX + 0.732 * perc. For example, baseExpX 0.1 and perc 0.5 put it at
    /// 0.466. The edge sets the centre's right anchor and expRight's left anchor, and expRight
    /// keeps its width.
    /// </summary>
    public MainScreenWindow setExp(float perc) {
        float expLength = .732f * perc;
        RectTransform expRight = this.GetElementByName<RectTransform>("expRight", false);
        RectTransform expCenter = this.GetElementByName<RectTransform>("expCenter", false);
        // anchorMax is set before anchorMin so the width is taken from the old anchors.
        expRight.anchorMax = new Vector2(baseExpX + expLength + expRight.anchorMax.x - expRight.anchorMin.x, expRight.anchorMax.y);
        expRight.anchorMin = new Vector2(baseExpX + expLength, expRight.anchorMin.y);
        expCenter.anchorMax = new Vector2(baseExpX + expLength, expCenter.anchorMax.y);
        
        return this;
    }

    public MainScreenWindow setLevel(int lvl) {
        this.GetElementByName<Text>("textLevelValue", false).text = lvl.ToString();
           
        return this;
    }

	public void enableStartFishingBtn() {
		_.AsyncCall(enableStartFishingBtn(1));
	}

	/// <summary>
	/// Unity's overloaded == treats a destroyed object as null, so the check covers the window
	/// being destroyed during the one-second wait.
	/// </summary>
	IEnumerator enableStartFishingBtn(float waitForSec) {
		yield return new WaitForSeconds(waitForSec);
		if (this != null)
			panelStartFishing.SetActive(true);
	}

	#endregion


	public void showTooltipQuest(string text) {
        GetElementByName("tooltipQuests", false).SetActive(true);
		GetText("textTooltip").text = GetLockit(text);
    }

    /// <summary>
    /// Uses whichever main screen window is open rather than this instance, and does nothing when
    /// the window or tooltip is absent.
    /// </summary>
    public void hideTooltipQuest() {
        MainScreenWindow wind = _.WindowsManager.GetWindow<MainScreenWindow>();
        if (wind == null)
            return;

        GameObject tooltip = wind.GetElementByName("tooltipQuests", false);
        if (tooltip != null)
            tooltip.SetActive(false);
    }

    void onFishingModeChanged() {
        
        // With no known fishing mode, both equipment panels keep their current state.
        if (ProfileModel.currentFishingMode != null) {
            bool isNormalMode = ProfileModel.currentFishingMode.Equals(FishingMode.NORMAL);
            GetElementByName("panelNormalEq", false).SetActive(isNormalMode);
            GetElementByName("panelSpinningEq", false).SetActive(!isNormalMode);
        }
    }

    public void updateNewsSlider(NewsData news) {
        this.GetElementByName<SlideNews>("slideNews", false).RefreshContent(news);
    }

    public void hidePanelStartFishing() {
		panelStartFishing.SetActive(false);
	}

    public override void onBackClick() {
    }
	#region WindowComponentEmpty realization

	internal override bool OpensImmediately() {
		return true;
	}

	/// <summary>
	/// Unhides the panels group first, so the four panels' own hide flags decide what shows.
	/// </summary>
	public void SetPanelsHidden(bool hidden) {
		HideMotion.HideGroup("panels", false);

		panelTop.hide = hidden;
		panelBottom.hide = hidden;
		panelLeft.hide = hidden;
		panelRight.hide = hidden;
	}

	/// <summary>
	/// Hides main and panels groups; SetPanelsHidden(false) then unhides the panels group and the
	/// four panels, leaving main hidden.
	/// </summary>
	public void ResetFast() {
		HideMotion.HideGroup("main", true);
		HideMotion.HideGroup("panels", true);
		SetPanelsHidden(false);
	}

	#endregion
}
