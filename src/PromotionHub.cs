using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// The promotions window: one offer a page, opened at a page of the running offers
/// (MainScreenButtonsReciver) or on an offer of its own (OneOnOneMessageSystem promopack). It shows
/// the offer's topic or name, message or description, image and time left; btnBuy buys it as a gold
/// pack is bought.
/// </summary>
public class PromotionHub : WindowComponent
{
	OfferDTO offer;
	int page;

	public void Init(int page)
	{
		List<OfferDTO> offers = _.GetSystem<OffersSystem>().GetOffers();
		this.page = page;
		Show(offers.ElementAtOrDefault(page));
		GetElementByName("btnArrowPagesLeft").SetActive(page > 0);
		GetElementByName("btnArrowPagesRight").SetActive(page < offers.Count - 1);
	}

	public void Init(OfferDTO offer)
	{
		Show(offer);
		GetElementByName("btnArrowPagesLeft").SetActive(false);
		GetElementByName("btnArrowPagesRight").SetActive(false);
	}

	void Show(OfferDTO shown)
	{
		offer = shown;
		GetElementByName("content").SetActive(shown != null);
		if (shown == null)
		{
			return;
		}
		GetText("textTopic").text = shown.topic ?? shown.name;
		GetText("textMessage").text = shown.message ?? shown.description;
		_.TextureManager.SetTexture(GetElementByName<Image>("imageOffer"), shown.image);
		Update();
		// The offer gets its store product as the gold packs do; an offer that the store already
		// knows takes the product of the store's copy.
		_.GetSystem<PaymentsSystem>().AskForProducts(new List<IAP> { shown }, products =>
			shown.Product = products.Where(shown.Equals).Select(product => product.Product).FirstOrDefault());
	}

	/// <summary>
	/// The time left counts down as the main screen's offers icon does.
	/// </summary>
	void Update()
	{
		if (offer != null)
		{
			GetText("textTimer").text = Util.timestampToString(offer.duration);
		}
	}

	public void onPreviousPageClick()
	{
		Init(page - 1);
	}

	public void onNextPageClick()
	{
		Init(page + 1);
	}

	public void onBuyClick()
	{
		_.GetSystem<PaymentsSystem>().BuyProduct(offer);
	}
}
