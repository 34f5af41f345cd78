/*
 * Models a purchasable gold or gem pack whose base and promotional amounts are built up by
 * write-only setters as its fields are filled in. The order in which the setters run decides which
 * amount lands where. Value then prefers the promo amount when one is set, and StoreId and
 * ProductType feed the IAP base class's store lookups and equality.
 */
using UnityEngine;

public class GoldpackDTO : IAP
{
	public string imgUrl;
	public string name;
	public ClubBonusGoldpackDTO clubBonus;

	/// <summary>
	/// Base amounts per currency; the getter is private, so outside code reads amounts through
	/// Value.
	/// </summary>
	private Currencies _Amount = new Currencies();
	public Currencies Amount
	{
		private get
		{
			return _Amount;
		}
		set
		{
			_Amount = value;
		}
	}

	/// <summary>
	/// Promotional amounts; a non-zero entry overrides the base amount in Value.
	/// </summary>
	private Currencies _PromoAmount = new Currencies();
	public Currencies PromoAmount {
		private get{
			return _PromoAmount;
		}
		set{
			_PromoAmount = value;
		}
	}

	/// <summary>
	/// Sets the old gold.
	/// </summary>
	/// <value>The old gold.</value>
	public int oldGold{
		set{
			// Moves the current base gold into promo before overwriting base: gold=1200 then
			// oldGold=1000 leaves base 1000 and promo 1200, so Value shows 1200.
			PromoAmount.Set(Currency.Gold, Amount.Get(Currency.Gold));
			Amount.Set(Currency.Gold, value);
		}
	}

	/// <summary>
	/// Sets the old gems.
	/// </summary>
	/// <value>The old gems.</value>
	public int oldGems{
		set{
			PromoAmount.Set(Currency.Gems, Amount.Get(Currency.Gems));
			Amount.Set(Currency.Gems, value);
		}
	}

	public int gold{
		set{
			// The first value becomes the base amount and any later one the promo amount; a first
			// value of 0 keeps base at 0, so the next value is also added to base.
			if(Amount.Get(Currency.Gold) > 0)
			{
				PromoAmount.Set(Currency.Gold, value);
			}
			else
			{
				Amount.Add(Currency.Gold, value);
			}
		}
	}

	public int gems{
		set{
			if(Amount.Get(Currency.Gems) > 0)
			{
				PromoAmount.Set(Currency.Gems, value);
			}
			else
			{
				Amount.Add(Currency.Gems, value);
			}
		}
	}

	public int knowledge {
		set {
			if (Amount.Get (Currency.Knowledge) > 0) {
				PromoAmount.Set (Currency.Knowledge, value);
			} else {
				Amount.Add (Currency.Knowledge, value);
			}
		}
	}

	public string pricepoint_id {
		private get;
		set;
	}

	public override string StoreId {
		get{
			// A null or empty price point id falls back to the pack id, and the result also drives
			// Equals and GetHashCode in IAP.
			if(pricepoint_id != null && pricepoint_id.Length > 0)
			{
				return pricepoint_id;
			}
			return this.Id;
		}
	}

	public override string ProductType{ 
		get{
			// Any gems at all, promo included, make this a gem pack; otherwise it counts as a
			// goldpack.
			return Value (Currency.Gems) > 0 ? BRARIMEX.ProductType.Gempack.BackendType :
				BRARIMEX.ProductType.Goldpack.BackendType;
		}
	}

	internal long Value(Currency c, bool promoIfAvailable = true)
	{
		// Passing false reads the base amount even during a promotion.
		if(promoIfAvailable && this.PromoAmount.Get(c) > 0)
		{
			return this.PromoAmount.Get(c);
		}
		return this.Amount.Get(c);
	}

	public override string ToString ()
	{
		return name + "(" + Id + "), " + this.Amount + "(promo: " + this.PromoAmount + ")";
	}
}

public class ClubBonusGoldpackDTO
{
	public string message;
	public string imageURL;
}
