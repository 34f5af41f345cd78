/*
 * Runs the club bonus card lottery. Init, after a goldpack or gempack purchase, or
 * InitFromClubShoutbox sets up the texts and builds a reinit closure that collects the
 * CardController children and locks or unlocks them by club membership. A tap on a card sends one
 * DISTRIBUTE_CLUB_BONUS request. Its reply reveals the won item on the tapped card and the other
 * items on the rest, then updates the confirm button. Club membership changes re-run reinit
 * through a profile event subscribed in Awake and removed in OnDestroy.
 */
using App = _;
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using System.Linq;

public class GoldpackLottery : WindowComponent 
{
	/// <summary>
	/// Filled by reinit in the child order of the cards container, which is the order
	/// onCardSelected's index refers to.
	/// </summary>
	private CardController[] Cards;
	/// <summary>
	/// Set only by a server reply and never reset; it gates the confirm button and the OnEnable
	/// refresh.
	/// </summary>
	private bool CardAlreadySelected = false;
	/// <summary>
	/// Stays null under InitFromClubShoutbox, which keeps onClubPersonalChanged from re-running
	/// that setup.
	/// </summary>
	private GoldpackType?   GoldpackType = null;
	private long GoldpackBoughtAmount;  ///私のゴールドパック購入量。
	/// <summary>
	/// Built with +=, so each Init or InitFromClubShoutbox call on the same instance adds another
	/// closure and all of them run together.
	/// </summary>
	private Action reinit;

	/// <summary>
	/// Set on the first card tap and never cleared, so at most one distribute request is sent per
	/// window.
	/// </summary>
	private bool cardsInputLock = false;

    private UnityEngine.UI.Button _buttonConfirm = null;
    /// <summary>
    /// Looked up on first use and cached; while the button is missing, the lookup repeats on every
    /// access and yields null.
    /// </summary>
    private UnityEngine.UI.Button buttonConfirm {
        get{
            return (_buttonConfirm == null) ? 
             _buttonConfirm = GetElementByName<UnityEngine.UI.Button>("btnConfirm", true) : _buttonConfirm;
		}
	}

	public void Init(GoldpackType goldpackType , long goldpackBoughtAmount, bool hasBonus)
	{
		GoldpackBoughtAmount = goldpackBoughtAmount;
		this.GoldpackType = goldpackType;
		
		string textAmount = "no-goldpack";
		GoldpackDTO goldDto = null;
		switch(goldpackType)
		{
		case global::GoldpackType.GOLDPACK:
			// Matches on the displayed amount, promo included: a pack with base 1000 and promo
			// 1200 gold matches a bought amount of 1200, not 1000.
			goldDto = App.GetSystem<PaymentsSystem>().Goldpacks.FirstOrDefault(t => t.Value(Currency.Gold) == goldpackBoughtAmount);
			// Without a matching pack, the raw bought amount is shown.
			var goldpackBoughtGoldAmount = (goldDto == null) ? goldpackBoughtAmount.ToString() : goldDto.Value(Currency.Gold).ToString();

			textAmount = GetLockit ("str.goldpack_bought.msg").Replace ("{gold}", goldpackBoughtGoldAmount);
			break;
		case global::GoldpackType.GEMPACK:
			goldDto = App.GetSystem<PaymentsSystem>().Goldpacks.FirstOrDefault(t => t.Value(Currency.Gems) == goldpackBoughtAmount);
			var goldpackBoughtGemsAmount = (goldDto == null) ? goldpackBoughtAmount.ToString() : goldDto.Value(Currency.Gems).ToString();

			textAmount = GetLockit("str.gempack_bought.msg").Replace("{gems}", goldpackBoughtGemsAmount);
			break;
		default:
			// An unknown type closes the window before throwing.
			onCloseClick();
			throw new Exception("Unknown goldpackType type (" + goldpackType + ").");
		}

		GetElementByName<Text>("textAmount").text = textAmount;
		// Captures goldDto and hasBonus, so later membership changes redo the same setup for the
		// same purchase.
		reinit += () => {
			string url = null;

			// use the image of the bought pack, otherwise the image of any pack of the same currency

			var currency = goldpackType == global::GoldpackType.GOLDPACK ? Currency.Gold : Currency.Gems;
			var defaultImgPack = App.GetSystem<PaymentsSystem>()
				.Goldpacks.FirstOrDefault(t => t.Value(currency) > 0);

			if (goldDto != null && goldDto.imgUrl != null)
			{
				url = goldDto.imgUrl;
			}
			else if (defaultImgPack != null && defaultImgPack.imgUrl != null)
			{
				url = defaultImgPack.imgUrl;
			}
			
			if (!string.IsNullOrEmpty(url))
			{
				@_.TextureManager.SetTexture(GetElementByName<Image>("imageGoldpackIcon"), url);
			}

			GetElementByName("bonus").SetActive(hasBonus);
			
			if (hasBonus)
			{			
				bool isMemberOfClub = !@_.Model.Profile.IsInClub();

				Cards = new CardController[GetElementByName("cards").transform.childCount];
				
				int i = 0;
				
				foreach(RectTransform card in GetElementByName("cards").transform)
				{
					Cards[i++] = card.GetComponent<CardController>();
				}
				
				// Cards are locked exactly when the profile is not in a club.
				setAllChildren(isMemberOfClub);
				
				// Players outside a club see the join label, since confirming then opens the club
				// window.
				GetElementByName<Text>("btnConfirmTxt").text = GetLockit(!@_.Model.Profile.IsInClub() ? "fls.str.join" : "btnConfirm");
				SetupConfirmButton();
			}
		};

		// Runs the closure once now; later runs come from onClubPersonalChanged.
		reinit();

		GetElementByName<InjectPrefab>("btnInfo").GetComponentFromInstance<SmallButton>().Init(ButtonIcon.Info, OpenInfoWindow);

		// The ads eligibility reply switches interstitials on or off, independent of the lottery
		// state.
		App.Endpoints.SendAndRespond<AdsDTO> (BRARIMEX.MessageType.ADS_ELIGIBILITY, null, false, ads => {
			App.GetSystem<AdSystem> ().EnableInterstitials (ads.showing.interstitials.enabled);
		});
	}

	/// <summary>
	/// Shows the lottery without a purchase: the purchase texts, splitter, pack icon and ribbon are
	/// hidden, and the bonus panel is always shown.
	/// </summary>
	public void InitFromClubShoutbox ()
	{
		GetElementByName("textAmount").SetActive (false);
		GetElementByName("textThanks").SetActive (false);
		GetElementByName("imageSplitter").SetActive (false);

		reinit += () => {
			var iconGroup = GetElementByName ("goldPackIconGroup", true);
			// Layouts with a goldPackIconGroup hide the whole group; others hide only the icon.
			if (iconGroup != null) {
				iconGroup.SetActive (false);
			} else {
                GetElementByName("imageGoldpackIcon").SetActive (false);
			}
	
			if (!@_.Model.IsPaymentsRedesignOn) {
				// Only the old layout shifts the card area up by 50 units, and because
				// GoldpackType stays null here, membership changes never re-run this shift.
				GetElementByName<RectTransform> ("cardDraw").Translate (new Vector3 (0, 50, 0));
			}

			GetElementByName ("ribbonTitle").SetActive (false);

			GetElementByName("bonus").SetActive(true);
		
			bool isMemberOfClub = !@_.Model.Profile.IsInClub();
			
			Cards = new CardController[GetElementByName("cards").transform.childCount];
			
			int i = 0;
			foreach(RectTransform card in GetElementByName("cards").transform)
			{
				Cards[i++] = card.GetComponent<CardController>();
			}
			
			setAllChildren(isMemberOfClub);
			
			GetElementByName<Text>("btnConfirmTxt").text = GetLockit(!@_.Model.Profile.IsInClub() ? "fls.str.join" : "btnConfirm");
			SetupConfirmButton();
		};
		
		reinit();
		
		GetElementByName<InjectPrefab>("btnInfo").GetComponentFromInstance<SmallButton>().Init(ButtonIcon.Info, OpenInfoWindow);
		
		App.Endpoints.SendAndRespond<AdsDTO> (BRARIMEX.MessageType.ADS_ELIGIBILITY, null, false, ads => {
			App.GetSystem<AdSystem> ().EnableInterstitials (ads.showing.interstitials.enabled);
		});
	}
	
	private void SetupConfirmButton()
	{
		if (buttonConfirm == null) {
			return;
		}
		// Outside a club the button is always usable, because it leads to joining; inside one it
		// waits until a card is revealed.
		if (!@_.Model.Profile.IsInClub()) {
			buttonConfirm.interactable = true;
		} else {
			buttonConfirm.interactable = CardAlreadySelected;
		}
	}

	private void OpenInfoWindow()
	{
		var window = @_.Model.IsPaymentsRedesignOn ? 
			@_.WindowsManager.OpenWindow<MessageWindowNew>() : 
				@_.WindowsManager.OpenWindow<MessageWindow>();
		
		window.Init(GetLockit("fls.purchase.info.message"), GetLockit("fls.purchase.info.header"), false);
	}
	
	public void OnEnable()
	{
		// Re-applies the lock sprites when the window is re-enabled after a card has been
		// revealed.
		if (CardAlreadySelected == true)
		{
			setAllChildren(!@_.Model.Profile.IsInClub());
		}
	}

	void onClubPersonalChanged(ClubPersonalDTO a)
	{
		// Skipped until Init has set a pack type.
		if(GoldpackType != null && reinit != null)
		{
			reinit();
		}
	}

	void Awake()
	{
		// Paired with the removal in OnDestroy, so a destroyed window no longer receives profile
		// changes.
		@_.Model.Profile.onClubPersonalChanged += onClubPersonalChanged;
	}

	void OnDestroy()
	{
		@_.Model.Profile.onClubPersonalChanged -= onClubPersonalChanged;
	}

	internal void setAllChildren(bool isLocked)
	{
		// Requires reinit to have filled Cards first; called earlier, the null array throws.
		foreach(var card in Cards)
		{
			card.updateLock(isLocked);
		}
	}

	public void onCardSelected(int index)
	{
		if (cardsInputLock) {
			return;
		}
		cardsInputLock = true;
		
		if (CardAlreadySelected == false)
		{
			// The request carries no card index; the tapped index is applied locally when the
			// reply arrives.
			App.Endpoints.SendAndRespond<DistributeDTO>(BRARIMEX.MessageType.DISTRIBUTE_CLUB_BONUS, null, false, (DistributeDTO dto) => {
				if(dto.won == null)
				{
					// The cards are left unchanged, and with the input lock still set no second
					// request can follow.
					Debug.LogError("Received empty DistributeDTO!");
				}
				else
				{
					onResponse(dto, index);
				}
			});
		}
	}
	
	public void onConfirm()
	{
		// Only a club member who has revealed a card goes back; everyone else is sent to the club
		// window.
		if (@_.Model.Profile.IsInClub() && CardAlreadySelected)
		{
			onBackClick();
		}
		else
		{
                @_.GetSystem<ClubSystem>().OpenClubWindow(
                    new ClubWindowOpenContextGoldpackBonus()
                );
		}

	}
	
	private void onResponse(DistributeDTO dto, int selected)
	{
		CardAlreadySelected = true;
		SetupConfirmButton();
		
		int i = 0;

		// Works on a copy, so the picked card can be removed while Cards keeps its order.
		var list = Cards.ToList();
		list[selected].setItem(dto.won.id, dto.won.amount);
		list[selected].GetComponent<Animator>().SetBool("swap", true);
		list[selected].OnSelected();
		// After removal the remaining cards take dto.other in order: with three cards and index 1,
		// cards 0 and 2 get other[0] and other[1].
		list.RemoveAt(selected);
		
		foreach(CardController card in list)
		{
			card.GetComponent<Animator>().SetBool("swap", true);
			
			// dto.other needs at least one entry per remaining card, or the index runs past its
			// end.
			card.setItem(dto.other[i].id, dto.other[i].amount);
			i++;
		}
	}
}

public class GoldpackLotteryNew : GoldpackLottery
{
}
