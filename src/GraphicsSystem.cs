using System;
using UnityEngine;

/// <summary>
/// The game's shared sprites and materials, set in the scene: currency icons, flags, ranking ribbons,
/// button icons, fishing-type icons, card and ribbon sprites, the grayscale material. The icons that
/// come in sets are loaded from Resources by their set's folder and their name.
/// </summary>
public class GraphicsSystem : AGameSystem
{
	public enum FishingType
	{
		Float,
		Spinning,
		Sea
	}

	public enum RewardType
	{
		Gold,
		Silver,
		Bronze,
		Simple
	}

	/// <summary>One entry of RewardTypes (EventPrizePoint picks the Sprite of an Enum).</summary>
	[Serializable]
	public class RewardTypeSprite
	{
		public RewardType Enum;
		public Sprite Sprite;
	}

	public Material Grayscale;

	public RewardTypeSprite[] RewardTypes;

	public Sprite LeftGoldenButton;
	public Sprite MiddleGoldenButton;
	public Sprite RibbonGreen;
	public Sprite RibbonRed;
	public Sprite Separator;
	public Sprite Cross;
	public Sprite Lock;
	public Sprite Tick;
	public Sprite LockedCard;
	public Sprite LockedCardNew;
	public Sprite UnlockedCard;
	public Sprite UnlockedCardNew;
	public Sprite PrizeCard;
	public Sprite PrizeCardNew;

	public Sprite GetCurrencySprite(Currency.EditorCurrency currency)
	{
		return Resources.Load<Sprite>("Currencies/" + currency);
	}

	public Sprite GetCountryFlag(string countryCode)
	{
		return Resources.Load<Sprite>("Flags/" + countryCode);
	}

	public Sprite GetRankingRibbon(string place)
	{
		return Resources.Load<Sprite>("Ribbons/" + place);
	}

	public Sprite GetButtonSprite(ButtonIcon icon)
	{
		return Resources.Load<Sprite>("ButtonIcons/" + icon);
	}

	public Sprite GetFishingSprite(FishingType type)
	{
		return Resources.Load<Sprite>("FishingTypes/" + type);
	}
}
