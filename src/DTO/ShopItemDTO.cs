using System;

/// <summary>
/// One shop item as the server sends it. The price setters (gold, silver, gems, chip) fill
/// _Worth; promotionData holds the old prices while a promotion runs.
/// </summary>
public class ShopItemDTO
{
	public int id;
	public int amount;
	public string name;
	public string description;
	public string type;
	public string img_url;
	public string big_img_url;

	/// <summary>The same image url under its older name.</summary>
	public string img
	{
		get { return img_url; }
		set { img_url = value; }
	}

	public string minigameImgUrl;
	public string minigameStartImgUrl;
	public string[] fishType = new string[0];
	public int reqLevel;
	public int weightLimit;
	public int knowledge;
	public bool magic;
	public bool inBackpack;
	public bool inShop;
	public bool isNew;
	public PromotionDataDTO promotionData;
	public MagazineShopPagesDTO pages;
	public TrainingDTO training;

	public Currencies _Worth = new Currencies();

	public int gold { set { _Worth.Set(Currency.Gold, value); } }
	public int silver { set { _Worth.Set(Currency.Silver, value); } }
	public int gems { set { _Worth.Set(Currency.Gems, value); } }
	public int chip { set { _Worth.Set(Currency.Chip, value); } }

	public bool HasPromo()
	{
		return promotionData != null && promotionData.discount > 0;
	}

	public bool hasDiscount
	{
		get { return HasPromo(); }
	}

	public int Discount
	{
		get { return promotionData == null ? 0 : promotionData.discount; }
	}

	/// <summary>
	/// The current price; with withPromo false, the price before the promotion (where one is known).
	/// </summary>
	public int Worth(Currency c, bool withPromo = true)
	{
		if (!withPromo && HasPromo() && promotionData.Currencies.Get(c) > 0)
		{
			return (int)promotionData.Currencies.Get(c);
		}
		return (int)_Worth.Get(c);
	}

	/// <summary>
	/// The first currency with a price, in the order gems, gold, silver, chip; gold when free.
	/// </summary>
	public Currency GetMainCurrency(bool withPromo = true)
	{
		foreach (Currency c in new Currency[] { Currency.Gems, Currency.Gold, Currency.Silver, Currency.Chip })
		{
			if (Worth(c, withPromo) > 0)
			{
				return c;
			}
		}
		return Currency.Gold;
	}

	public Currency GetDiscountedCurrency()
	{
		return GetMainCurrency(true);
	}

	public override string ToString()
	{
		return name + "(" + id + ", " + type + ")";
	}
}

namespace ShopDTONamespace
{
}
