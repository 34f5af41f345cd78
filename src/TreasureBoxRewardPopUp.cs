/*
 * Shows a treasure box's basic rewards and, when the box has a premium part, a locked row of extra
 * rewards with a claim button priced at the fee. Init builds the reward slots. A claim click sends
 * the claim to the server with a premium flag, and a successful reply unlocks the extra slots when
 * the claim was premium, hides both claim buttons and shows the reward info. Claiming with extras
 * first checks that the profile holds enough of the fee currency, and otherwise opens the window
 * for buying more currency.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRARIMEX;
using UnityEngine;
using UnityEngine.UI;

public class TreasureBoxRewardPopUp : WindowComponent
{
	[SerializeField]
	private Transform rewardItemsParent;

	[SerializeField]
	private Transform extraRewardItemsParent;

	[SerializeField]
	private GameObject btnClaim;

	[SerializeField]
	private GameObject btnClaimWithExtra;

	[SerializeField]
	private GameObject txtRewardInfo;

	[SerializeField]
	private GameObject extraPanel;

	[SerializeField]
	private Text txtExtraRewardInfo;

	[SerializeField]
	private Text txtBtnClaimWithExtra;

	[SerializeField]
	private Text txtClaimed;

	[SerializeField]
	private Image imgExtraRewardCurrency;

	[SerializeField]
	private ScrollRect scrollRewards;

	[SerializeField]
	private ScrollRect scrollExtraRewards;

	[SerializeField]
	private RectTransform bg;

	/// <summary>
	/// True when there is no premium reward; the extra panel is then hidden and the background
	/// narrowed.
	/// </summary>
	private bool justStandard;

	private TreasureBoxRewardDTO dto;

	/// <summary>
	/// Premium slots that are still shown as locked; the list is emptied once they are unlocked.
	/// </summary>
	private List<RewardInfoSlot> lockedRewards;

	private Currency currency;

	private void Awake()
	{
		lockedRewards = new List<RewardInfoSlot>();
		SetLockits();
	}

	public void Init(TreasureBoxRewardDTO dto)
	{
		justStandard = (dto == null || dto.premium_reward == null);
		// A null reply closes the popup at once.
		if (dto == null)
		{
			onCloseClick();
			return;
		}
		this.dto = dto;
		GameObject prefab = _.WindowsManager.GetPrefab<RewardInfoSlot>();
		foreach (Showable showable in dto.basic_reward.GetShowables())
		{
			GameObject obj = UnityEngine.Object.Instantiate(prefab, rewardItemsParent);
			obj.GetComponent<RewardInfoSlot>().Init(showable, null);
		}
		if (!justStandard)
		{
			foreach (Showable premiumShowable in dto.premium_reward.GetShowables())
			{
				RewardInfoSlot slot = UnityEngine.Object.Instantiate(prefab, extraRewardItemsParent).GetComponent<RewardInfoSlot>();
				slot.Init(premiumShowable, null);
				slot.SetRewardLockStatus(true);
				lockedRewards.Add(slot);
			}
			txtBtnClaimWithExtra.text = dto.premium_fee.amount.ToString();
			// Sizes the price text at 11 units per character, so a fee of 250 gets a width of 33.
			txtBtnClaimWithExtra.rectTransform.SetWidth(txtBtnClaimWithExtra.text.Length * 11f);
			currency = Currency.FromId(dto.premium_fee.resource);
			imgExtraRewardCurrency.sprite = currency.GetSprite();
		}
		// The scroll positions are reset after the end of the frame, once the newly added slots
		// are in place, so both lists start at their left edge.
		StartCoroutine(ResetScrolls());
		if (justStandard)
		{
			extraPanel.SetActive(false);
			// Moves both horizontal edges 170 units inwards and keeps the vertical offsets.
			bg.offsetMin = new Vector2(170f, bg.offsetMin.y);
			bg.offsetMax = new Vector2(-170f, bg.offsetMax.y);
		}
	}

	private IEnumerator ResetScrolls()
	{
		yield return new WaitForEndOfFrame();

		scrollRewards.horizontalNormalizedPosition = 0f;
		scrollExtraRewards.horizontalNormalizedPosition = 0f;
	}

	private bool HasEnoughtCurrencyToUnlockExtra()
	{
		// Compares the profile balance in the fee currency with the fee amount; an equal balance
		// is enough.
		return _.Model.Profile.Currencies.Get(currency) >= dto.premium_fee.amount;
	}

	private void SendClaimRewardsRequest(bool isPremium)
	{
		_.Endpoints.SendAndRespond<SuccessDTO>(MessageType.CLAIM_TREASURE_BOX, new object[]
		{
			isPremium
		}, true, (SuccessDTO dto) => {
				// Here dto is the server reply, not the field. A null or unsuccessful reply closes
				// the popup and logs an error that ends with the code tb-err01.
				if (dto != null && dto.success)
				{
					OnClaimed(isPremium);
				}
				else
				{
					onCloseClick();
					Debug.LogError(string.Concat(new string[]
					{
						OftenUsedLockits.GetLockit("outcomeMsgError"),
						"\n",
						OftenUsedLockits.GetLockit("str.error.custom.fault_code"),
						": tb-err01"
					}));
				}
			});
	}

	private void OnClaimed(bool isPremium)
	{
		if (isPremium)
		{
			UnlockRewards();
			txtExtraRewardInfo.text = OftenUsedLockits.GetLockit("str.fls.treasurebox.reward.popup.extra.rewards.unlocked");
		}
		else
		{
			txtExtraRewardInfo.text = OftenUsedLockits.GetLockit("str.fls.treasurebox.reward.popup.extra.rewards.locked");
		}
		btnClaim.SetActive(false);
		btnClaimWithExtra.SetActive(false);
		txtRewardInfo.SetActive(true);
		if (justStandard)
		{
			txtClaimed.text = OftenUsedLockits.GetLockit("str.fls.treasurebox.reward.popup.rewards.claimedShort");
		}
	}

	private void UnlockRewards()
	{
		foreach (RewardInfoSlot current in lockedRewards)
		{
			current.SetRewardLockStatus(false);
		}
		lockedRewards.Clear();
	}

	public void OnClaimRewardClicked()
	{
		SendClaimRewardsRequest(false);
	}

	public void OnClaimWithExtraRewardsClicked()
	{
		if (HasEnoughtCurrencyToUnlockExtra())
		{
			SendClaimRewardsRequest(true);
		}
		else
		{
			_.WindowsManager.OpenWindow<BuyMoreCurrencyWindow>(false).fillWithData(currency);
		}
	}
}
