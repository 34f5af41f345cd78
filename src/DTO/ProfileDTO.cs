using System;
using System.Linq;

/// <summary>
/// The player's profile. Currency amounts are kept in Currencies; the server's currency keys
/// (silver, gold, gems, ...) read and write it.
/// </summary>
public class ProfileDTO
{
	public class DuelPointsDTO
	{
		public class Points
		{
			public int current;
			public int limit;

			public Points()
			{
			}

			public Points(Points other)
			{
				current = other.current;
				limit = other.limit;
			}

			/// <summary>
			/// The filled part, 0..1; 0 when there is no limit.
			/// </summary>
			public float GetPart()
			{
				return limit <= 0 ? 0f : Math.Min(1f, (float)current / limit);
			}

			public override string ToString()
			{
				return current + " / " + limit;
			}
		}

		public Points points = new Points();
		public bool rewardReady;

		/// <summary>Points count while no reward waits and no cooldown runs.</summary>
		public bool isCounting
		{
			get { return !rewardReady && duration <= 0; }
		}
		private UnscaledTimer _duration;
		/// <summary>Seconds left: sent as seconds from now, then counts down (below 0 once over).</summary>
		public int duration
		{
			get { return _duration.time; }
			set { _duration = new UnscaledTimer(value); }
		}
	}

	/// <summary>A caught fish as the stats show it; the weight comes as text.</summary>
	public class FishRecordDTO
	{
		public int id;
		public string weight;
	}

	public int level;
	public int exp;
	public int promotionExp;
	public int lastFisheryId;
	public int currentFisheryId;
	public int lastParametersForMagicItems;
	public bool gemsAvailable;
	public bool tutorial;
	public string playerSuggestionGroup;
	public string rankName;
	public string pointsEarned;
	public int elo;
	public ShopItemDTO bestFish;
	public FishRecordDTO fish;
	public ClubInfoDTO clubInfo;
	public DuelPointsDTO duels;

	public ShopItemDTO lastRod;
	public ShopItemDTO lastLine;
	public ShopItemDTO lastHook;
	public ShopItemDTO lastReel;
	public ShopItemDTO lastBait;
	public ShopItemDTO lastLure;

	public Currencies Currencies = new Currencies();

	public int silver { get { return GetAmount(Currency.Silver); } set { Currencies.Set(Currency.Silver, value); } }
	public int gold { get { return GetAmount(Currency.Gold); } set { Currencies.Set(Currency.Gold, value); } }
	public int gems { get { return GetAmount(Currency.Gems); } set { Currencies.Set(Currency.Gems, value); } }
	public int chip { get { return GetAmount(Currency.Chip); } set { Currencies.Set(Currency.Chip, value); } }
	public int knowledge { get { return GetAmount(Currency.Knowledge); } set { Currencies.Set(Currency.Knowledge, value); } }
	public int talentPoints { get { return GetAmount(Currency.TalentPoints); } set { Currencies.Set(Currency.TalentPoints, value); } }
	public int clubBuffPoints { get { return GetAmount(Currency.ClubBuffPoints); } set { Currencies.Set(Currency.ClubBuffPoints, value); } }
	public int club_rank { get { return GetAmount(Currency.PrestigePoints); } set { Currencies.Set(Currency.PrestigePoints, value); } }
	public int tournament_rank { get { return GetAmount(Currency.TournamentPoints); } set { Currencies.Set(Currency.TournamentPoints, value); } }

	/// <summary>
	/// Exp is the profile's own exp field; every other currency is read from Currencies (0 if absent).
	/// </summary>
	public int GetAmount(Currency c)
	{
		if (c == Currency.Exp)
		{
			return exp;
		}
		return (int)Currencies.Get(c);
	}

	public event Action<ClubPersonalDTO> onClubPersonalChanged;

	private ClubPersonalDTO _clubPersonal;
	public ClubPersonalDTO clubPersonal
	{
		get { return _clubPersonal; }
		set
		{
			_clubPersonal = value;
			if (value != null && onClubPersonalChanged != null)
			{
				onClubPersonalChanged(value);
			}
		}
	}

	public bool IsInClub()
	{
		return clubPersonal != null && clubPersonal.id != 0;
	}

	/// <summary>
	/// The elo tier the player is in: the last bucket (sorted by since) whose since is at most elo.
	/// </summary>
	public EloBucketDTO GetBucket()
	{
		EloBucketDTO[] buckets = _.InitialData.buckets.elo;
		return buckets.LastOrDefault(b => b.since <= elo) ?? buckets.FirstOrDefault();
	}

	public ShopItemDTO getLastEq(LastEq field)
	{
		switch (field)
		{
			case LastEq.lastRod: return lastRod;
			case LastEq.lastLine: return lastLine;
			case LastEq.lastHook: return lastHook;
			case LastEq.lastReel: return lastReel;
			case LastEq.lastBait: return lastBait;
			case LastEq.lastLure: return lastLure;
			default: throw new ArgumentException("Unknown equipment field " + field);
		}
	}

	public void setLastEq(LastEq field, ShopItemDTO item)
	{
		switch (field)
		{
			case LastEq.lastRod: lastRod = item; break;
			case LastEq.lastLine: lastLine = item; break;
			case LastEq.lastHook: lastHook = item; break;
			case LastEq.lastReel: lastReel = item; break;
			case LastEq.lastBait: lastBait = item; break;
			case LastEq.lastLure: lastLure = item; break;
			default: throw new ArgumentException("Unknown equipment field " + field);
		}
	}
}
