using System;

/// <summary>
/// The promotions window, opened at a page (MainScreenButtonsReciver) or for an offer
/// (OneOnOneMessageSystem promopack). Declared from its callers; not written yet.
/// </summary>
public class PromotionHub : WindowComponent
{
	public void Init(int page)
	{
		throw new NotImplementedException();
	}

	public void Init(OfferDTO offer)
	{
		throw new NotImplementedException();
	}
}
