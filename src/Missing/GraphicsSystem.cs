using System;
using UnityEngine;

/// <summary>
/// The game's shared sprites and materials, set in the scene: currency icons, flags, ranking ribbons,
/// button icons, fishing-type icons, card and ribbon sprites, the grayscale material. Declared from its
/// callers (about 25 files); the getters are not written yet.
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
		throw new NotImplementedException();
	}

	public Sprite GetCountryFlag(string countryCode)
	{
		throw new NotImplementedException();
	}

	public Sprite GetRankingRibbon(string place)
	{
		throw new NotImplementedException();
	}

	public Sprite GetButtonSprite(ButtonIcon icon)
	{
		throw new NotImplementedException();
	}

	public Sprite GetFishingSprite(FishingType type)
	{
		throw new NotImplementedException();
	}
}
