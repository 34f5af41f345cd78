/*
 * Keeps a list of amounts per currency and defines the fixed set of currencies those amounts refer
 * to. Each Currency is a static instance whose name, description and Geritive text are looked up
 * through LockitSystem on every access, while its sprite and image URL come from delegates that
 * run only when called. Currencies finds entries by comparing Currency references, which works
 * because FromId and GetCurrency hand back those same static instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShopDTONamespace;
using UnityEngine;

public class Currencies {

	/// <summary>
	/// Holds at most one entry per currency when filled only through Add and Set, since both update
	/// an existing entry before appending.
	/// </summary>
	private List<CurrencyAmount> Values = new List<CurrencyAmount>();

	public Currencies() {}
	/// <summary>
	/// Copies by re-adding each entry, so the copy gets new CurrencyAmount objects and drops zero
	/// amounts; a source of 5 gold and 0 gems yields just 5 gold.
	/// </summary>
	public Currencies(Currencies tmp) {
		this.Add(tmp);
	}

	public void Add(Currencies currencies) {
		foreach (CurrencyAmount currency in currencies.Values) {
			Add(currency.Currency, currency.amount);
		}
	}

	/// <summary>
	/// An absent currency reads as 0.
	/// </summary>
	internal long Get(Currency c) {
		CurrencyAmount currency = Values.FirstOrDefault(t => t.Currency == c);
		if (currency != null) {
			return currency.amount;
		} else {
			return 0;
		}
	}
	
	/// <summary>
	/// Unlike Add, Set stores zero as an entry and overwrites rather than sums.
	/// </summary>
	internal void Set(Currency c, long amount) {
		CurrencyAmount currencyAmount = Values.FirstOrDefault(t => t.Currency == c);
		if (currencyAmount == null) {
			Values.Add(new CurrencyAmount(c, amount));
		} else {
			currencyAmount.amount = amount;
		}
	}

	/// <summary>
	/// Zero is ignored, so it never creates an entry; otherwise the amount is summed into the
	/// existing entry, e.g. 3 gold plus -1 gold leaves 2 gold.
	/// </summary>
	public void Add(Currency c, long amount) {
		if (amount != 0) {
			CurrencyAmount currencyAmount = Values.FirstOrDefault(t => t.Currency == c);
			if (currencyAmount == null) {
				Values.Add(new CurrencyAmount(c, amount));
			} else {
				currencyAmount.amount += amount;
			}
		}
	}

	/// <summary>
	/// Returns the internal list itself, so changes made by the caller alter this object.
	/// </summary>
	internal List<CurrencyAmount> All() {
		return Values;
	}

	public override string ToString() {
		string res = "no currencies";
		// Aggregate without a seed throws on an empty sequence, so the empty case is handled
		// first; two entries come out joined by a comma and a space.
		if (Values.Count > 0) {
			res = Values.Select(t => t.ToString()).Aggregate((t, y) => t + ", " + y);
		}
		return res;
	}
}

public class Currency {

	public enum EditorCurrency {
		Gold, Gems, Silver, Exp, TalentPoints, ClubBuffPoints, PrestivePoints, TournamentPoints, Knowledge, Chip
	}

	public readonly Func<Sprite> GetSprite;
	public readonly Func<string> GetImgUrl;


	public readonly string Id;
	public readonly string NameLockit;
	public readonly string DescLockit;
	readonly string GeritiveLockit;


	private Currency(string id, string nameLockit, string descLockit, string geritiveLockit, Func<Sprite> getSprite, Func<string> getImgUrl) {
		Id = id;
		NameLockit = nameLockit;
		DescLockit = descLockit;
		GetSprite	 = getSprite;
		GeritiveLockit = geritiveLockit;
		GetImgUrl = getImgUrl;
	}

	public string Name { get { return _.GetSystem<LockitSystem>().GetLockit(NameLockit); } }
	public string Desc { get { return _.GetSystem<LockitSystem>().GetLockit(DescLockit); } }
	public string Geritive { get { return _.GetSystem<LockitSystem>().GetLockit(GeritiveLockit); } }

	/// <summary>
	/// Linear search over All by id; an unknown id throws instead of returning null.
	/// </summary>
	public static Currency FromId(string id) {
		foreach (Currency item in All) {
			if (id == item.Id) {
				return item;
			}
		}
		throw new Exception(string.Format("There is no declared currency with name: ({0})", id));
	}

	/// <summary>
	/// Only the five currencies listed map back to the enum; exp, talent points and the rest throw.
	/// </summary>
	public EditorCurrency GetEditorCurrency() {
		switch (Id) {
			case "gold": return EditorCurrency.Gold;
			case "silver": return EditorCurrency.Silver;
			case "gems": return EditorCurrency.Gems;
			case "knowledge": return EditorCurrency.Knowledge;
			case "chip": return EditorCurrency.Chip;
			default: throw new Exception("Name not recognized " + Id + " when getting editor currency.");
		}
	}

	/// <summary>
	/// Covers the same five values as GetEditorCurrency; any other enum value throws.
	/// </summary>
	public static Currency GetCurrency(EditorCurrency ec) {
		switch (ec) {
			case EditorCurrency.Gold: return Gold;
			case EditorCurrency.Gems: return Gems;
			case EditorCurrency.Silver: return Silver;
			case EditorCurrency.Knowledge: return Knowledge;
			case EditorCurrency.Chip: return Chip;
			default: throw new Exception("Get currency doesn't support getting from " + ec);
		}
	}

	public override string ToString() {
		return Name;
	}

	public static readonly Currency Chip = new Currency(
		"chip",
		"chip.name",
		"chip.desc",
		"dopelniaczChip",
		() => _.GetSystem<GraphicsSystem>().GetCurrencySprite(EditorCurrency.Chip),
		() => _.InitialData.images.chip
	);

	public static readonly Currency Gold = new Currency(
		"gold",
		"gold.name",
		"gold.desc",
		"dopelniaczGold",
		() => _.GetSystem<GraphicsSystem>().GetCurrencySprite(EditorCurrency.Gold),
		() => _.InitialData.images.gold
	);

	public static readonly Currency Gems = new Currency(
		"gems",
		"gems.name",
		"gems.desc",
		"dopelniaczGems",
		() => _.GetSystem<GraphicsSystem>().GetCurrencySprite(EditorCurrency.Gems),
		() => _.InitialData.images.gems
	);

	public static readonly Currency Silver = new Currency(
		"silver",
		"silver.name",
		"silver.desc",
		"dopelniaczSilver",
		() => _.GetSystem<GraphicsSystem>().GetCurrencySprite(EditorCurrency.Silver),
		() => _.InitialData.images.silver
	);

	public static readonly Currency Exp = new Currency(
		"exp",
		"exp.name",
		"exp.desc",
		"no-dopelniacz-for-exp",
		() => _.GetSystem<GraphicsSystem>().GetCurrencySprite(EditorCurrency.Exp),
		() => _.InitialData.images.exp
	);

	public static readonly Currency TalentPoints = new Currency(
		"talentPoints",
		"talentPoints.name",
		"talentPoints.desc",
		"no-dopelniacz-for-talent-points",
		() => _.GetSystem<GraphicsSystem>().GetCurrencySprite(EditorCurrency.TalentPoints),
		() => _.InitialData.images.talent
	);

	public static readonly Currency ClubBuffPoints = new Currency(
		"clubBuffPoints",
		"clubBuffPoints.name",
		"clubBuffPoints.desc",
		"no-dopelniacz-for-club-buff-points",
		() => _.GetSystem<GraphicsSystem>().GetCurrencySprite(EditorCurrency.ClubBuffPoints),
		() => _.InitialData.images.club_buff
	);

	public static readonly Currency PrestigePoints = new Currency(
		"club_rank",
		"club_rank.name",
		"club_rank.desc",
		"no-dopelniacz-for-club-rank",
		() => _.GetSystem<GraphicsSystem>().GetCurrencySprite(EditorCurrency.PrestivePoints),
		() => _.InitialData.images.club_rank
	);

	public static readonly Currency TournamentPoints = new Currency(
		"tournament_rank",
		"tournament_rank.name",
		"tournament_rank.desc",
		"no-dopelniacz-for-tournament-rank",
		() => _.GetSystem<GraphicsSystem>().GetCurrencySprite(EditorCurrency.TournamentPoints),
		() => _.InitialData.images.tournament_rank
	);

	public static readonly Currency Knowledge = new Currency(
		"knowledge",
		"knowledge.name",
		"knowledge.desc",
		"dopelniaczKnowledge",
		() => _.GetSystem<GraphicsSystem>().GetCurrencySprite(EditorCurrency.Knowledge),
		() => _.InitialData.images.knowledge
	);

	/// <summary>
	/// Has no localization keys, and its sprite and URL delegates return null; it has no
	/// EditorCurrency counterpart.
	/// </summary>
	public static readonly Currency DuelPoints = new Currency(
		"duels",
		string.Empty,
		string.Empty,
		string.Empty,
		() => null,
		() => null
	);

	/// <summary>
	/// Static initializers run in source order, so this array must stay below the instances it
	/// lists or it would hold nulls; FromId searches it in this order.
	/// </summary>
	public static Currency[] All = new Currency[] { Gold, Gems, Silver, Exp, TalentPoints, ClubBuffPoints, PrestigePoints, TournamentPoints, Knowledge, Chip, DuelPoints };
}
