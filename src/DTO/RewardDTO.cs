/*
 * Every currency amount, whether set one key at a time or through currencies, goes to
 * Currencies.Add; GetShowables reads that one store.
 */
using System.Collections.Generic;

/// <summary>
/// A reward: currency amounts (one setter per currency id), items and badges.
/// GetShowables lists them in that order, one slot each.
/// </summary>
public class RewardDTO
{
	public enum Context { EventRanking }

	public Currencies Currencies = new Currencies();
	public ShopItemIdAmount[] items = new ShopItemIdAmount[0];
	public BadgeDTO[] badges = new BadgeDTO[0];
	public int place;

	private CurrenciesDTO _currencies;
	public CurrenciesDTO currencies
	{
		get { return _currencies; }
		set
		{
			_currencies = value;
			// A null currencies object is kept for the getter but adds nothing.
			if (value != null)
			{
				Currencies.Add(Currency.Gold, value.gold);
				Currencies.Add(Currency.Silver, value.silver);
				Currencies.Add(Currency.Gems, value.gems);
			}
		}
	}

	/// <summary>
	/// Write-only: an amount is read back only from Currencies, never from these keys.
	/// </summary>
	public long gold { set { Currencies.Add(Currency.Gold, value); } }
	public long silver { set { Currencies.Add(Currency.Silver, value); } }
	public long gems { set { Currencies.Add(Currency.Gems, value); } }
	public long exp { set { Currencies.Add(Currency.Exp, value); } }
	public long talentPoints { set { Currencies.Add(Currency.TalentPoints, value); } }
	public long clubBuffPoints { set { Currencies.Add(Currency.ClubBuffPoints, value); } }
	public long club_rank { set { Currencies.Add(Currency.PrestigePoints, value); } }
	public long tournament_rank { set { Currencies.Add(Currency.TournamentPoints, value); } }
	public long knowledge { set { Currencies.Add(Currency.Knowledge, value); } }
	public long chip { set { Currencies.Add(Currency.Chip, value); } }
	public long duels { set { Currencies.Add(Currency.DuelPoints, value); } }

	public List<Showable> GetShowables()
	{
		List<Showable> list = new List<Showable>();
		// Currency slots come first, in the order Currencies.All yields them.
		foreach (CurrencyAmount c in Currencies.All())
		{
			// Duel points are still stored but get no slot.
			if (c.Currency != Currency.DuelPoints)
			{
				list.Add(c);
			}
		}
		// Null arrays are skipped, so a null items or badges list still yields the currency slots.
		if (items != null) list.AddRange(items);
		if (badges != null) list.AddRange(badges);
		return list;
	}
}
