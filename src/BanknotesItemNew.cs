/*
 * Fills one store tile from a GoldpackDTO and handles its buttons. Init must run first: it stores
 * the goldpack, picks the currency, and shows the amount, price and bonus ribbon. It also loads
 * the pack and club-bonus images. OnClickBuy and OnClickClubBonus use that stored goldpack.
 */
using UnityEngine;
using UnityEngine.UI;

public class BanknotesItemNew : WindowElement
{
	private GoldpackDTO GoldpackDTO;

	public Text TextFullAmount;
	public Text TextPrice;
	public Text TextRibbon;
	public Text TextButton;
	public Text TextOldPrize;
	public Image GoldpackImage;
	public Image ClubBonusImage;
	public Image background;
	public Image currencyImage;
	public GameObject ClubBonusPanel;
	public GameObject RibbonImage;
	public GameObject withOldPrize;

	[SerializeField]
	private Sprite[] backgrounds;
	[SerializeField]
	private Sprite[] bonus;

	public void Init(GoldpackDTO goldpack, int indexer = 0)
	{
		SetLockits();

		GoldpackDTO = goldpack;


		TextButton.text = GetLockit("btnBuyLabel").ToUpper();
		// The background cycles through the sprites by index, for example index 5 with 3 sprites
		// uses sprite 2; the array must not be empty.
		background.sprite = backgrounds[indexer % backgrounds.Length];

		// By this point the button label and background are already set.
		if (goldpack.Product == null)
		{
			throw new System.Exception("There is no product for goldpack id " + goldpack.StoreId);
		}


		// Gold is used when its value with the second argument true is positive, otherwise Gems.
		var currency        = goldpack.Value(Currency.Gold, true) > 0 ? Currency.Gold : Currency.Gems;

		var baseAmount      = goldpack.Value(currency);
		// The value with the flag true minus the plain value is the bonus part.
		var bonusAmount     = goldpack.Value(currency, true) - goldpack.Value(currency);

		// The old-price view is optional; it shows the base amount and is visible only when there
		// is a bonus.
		if (TextOldPrize != null)
		{
			TextOldPrize.text = baseAmount.ToString();
			withOldPrize.gameObject.SetActive(bonusAmount > 0);
		}

		currencyImage.sprite = currency.GetSprite();


		TextFullAmount.text = (baseAmount + bonusAmount).ToString();
		TextPrice.text = goldpack.Product.metadata.localizedPriceString;
		_.TextureManager.SetTexture(GoldpackImage, goldpack.imgUrl);

        // The bonus is truncated to a whole percent of the base, for example base 300 and bonus
        // 100 give 33.
        var bonusPercent    = (int)((100 * bonusAmount)  / (double)baseAmount);

        TextRibbon.text     = "+" + bonusPercent + "%";

		// A bonus under 1 percent rounds to 0 and hides the ribbon, for example 5 on a base of
		// 1000.
		RibbonImage.SetActive(bonusPercent > 0);

		ClubBonusPanel.SetActive(goldpack.clubBonus != null);
		if (goldpack.clubBonus != null)
		{
			_.TextureManager.SetTexture(ClubBonusImage, goldpack.clubBonus.imageURL);
		}
	}

	public void OnClickBuy()
	{
		_.GetSystem<PaymentsSystem>().BuyProduct(GoldpackDTO);
	}

	/// <summary>
	/// Both window types fit the MessageSmallWindow variable, so the init and title calls are
	/// shared.
	/// </summary>
	public void OnClickClubBonus()
	{
		MessageSmallWindow window;
		if (_.Model.IsPaymentsRedesignOn)
		{
			window = _.WindowsManager.OpenWindow<MessageSmallWindowNew>(false);
		}
		else
		{
			window = _.WindowsManager.OpenWindow<MessageSmallWindow>(false);
		}

		window.Init(GoldpackDTO.clubBonus.message, GoldpackDTO.clubBonus.imageURL);
		window.SetTitleText("str.club.gift.received.topic");
	}
}
