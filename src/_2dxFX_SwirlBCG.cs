/*
 * Plain data holders for game payloads: buckets, focus timing, magazines, shop pages, offers,
 * rankings and a response envelope. Nearly all are bare public fields with no behaviour.
 * BucketsDTO keeps its elo buckets sorted by since on every assignment. OfferDTO wraps its
 * duration in an UnscaledTimer and picks which identifier to expose.
 */
using UnityEngine;
using System;
using System.Linq;


public class BucketsDTO
{
    public LevelBucketDTO[] level;

    private EloBucketDTO[] _elo;
    public EloBucketDTO[] elo
    {
        get
        {
            return _elo;
        }
        set
        {
            // OrderBy is a stable sort, so buckets with equal since keep their input order; for
            // example since values 300, 0, 100 are stored as 0, 100, 300. Assigning null throws
            // from OrderBy instead of storing null.
            _elo = value.OrderBy(b => b.since).ToArray();
        }
    }
}

public class LevelBucketDTO
{
    public int id;
    public int since;
    public string name;

}

/// <summary>
/// Inherits id, since and name from LevelBucketDTO, so it sorts by the same since field, and adds
/// the rewards granted for the bucket.
/// </summary>
public class EloBucketDTO : LevelBucketDTO
{
    public RewardDTO rewards;

}

[Serializable]
public class FocusDTO
{
  /// <summary>
  /// The nested type also carries Serializable, so the context_lost field can be serialized along
  /// with its parent.
  /// </summary>
  [Serializable]
  public class ContextLostDuration
  {
    public int small;
    public int medium;
    public int large;
  }
  public FocusDTO.ContextLostDuration context_lost;
}

public class MagazinesDTO
{
    public int amount;
}

public class MagazineDTO
{
    public int id;
    public MagazinePageDTO[] pages;
    public bool has_trainables;
    
}

public class MagazinePageDTO
{
    public FishTokenDTO token;
    public SetsDTO sets;
    public int amount;
    public string type;

    public class SetsDTO
    {
        public FishKnowledgeLevelDTO current;
        public FishKnowledgeLevelDTO next;
    }

    public class FishTokenDTO
    {
        public int id;
        public int amount;
    }

    public class FishKnowledgeLevelDTO
    {
        public int number;
        public int tokens;
    }
}

public class MagazineShopPagesDTO
{
    public string front_page;
    public string summary_page;
    public PagesUrlsDTO[] pages;

    public class PagesUrlsDTO
    {
        public string type;
        public string image;
        public string icon;
    }
}

public class MobileApiDTO
{
    public int voteAward;
    public bool ratedMobile;
    public int minLevelOnLevelUp;
    public int minLevelOnRecordFish;
}

public class NetPaymentDTO
{
    public int gold;
    public int hours;
}

public class NewKnowledgeLevelDTO
{
    public string type;
    public string topic;
    public string message;
    public string[] replacements;
    public int fish_id;
    public string training_set_id;
    public TrainingSetDTO training_set;

    public class TrainingSetDTO
    {
        public int number;
        public int tokens;
        public SkillDTO[] skills;
        public float duration;

        public class SkillDTO
        {
            public string type;
            public string name;
            public string description;
            public string image;
            public string value;
        }

    }

}

public class OfferDTO : PromopackDTO
{
    public string topic;
    public string message;

    /// <summary>
    /// These are readonly, so code can set them only during construction; their values come from
    /// whatever builds the object.
    /// </summary>
    public readonly string id;
    public readonly string id_str;
    public readonly string name;
    public readonly string type;
    public readonly string description;
    public readonly string thumbnail;
    public readonly string image;
    public bool seen;

    /// <summary>
    /// Backing timer for duration; the int is not stored directly.
    /// </summary>
    private UnscaledTimer _duration;
    public int duration
    {
        get { return _duration.time; }
        // Each assignment replaces the timer with a new UnscaledTimer built from the value, so
        // reading returns that timer's current time rather than the number assigned.
        set { _duration = new UnscaledTimer(value); }
    }


    /// <summary>
    /// Overrides the base product type with this offer's own type field.
    /// </summary>
    public override string ProductType
    {
        get { return type; }
    }

    public string Id
    {
        // A non-null offerID wins over id: with id "a", offerID null gives "a"; offerID "b" gives
        // "b". An empty offerID is non-null, so it still wins.
        get { return offerID == null ? id : offerID; }
    }

    // The store sells an offer under its id (the serializer fills the readonly id, not IAP's).
    public override string StoreId { get { return Id; } }

    public string offerID;


    public Equivalent equivalent;
    public RewardDTO reward;
}

public class Equivalent
{
    public string resource;
    public int value;
    public int worth;
}

public class RankDTO
{
    public PersonDTO me;
    public PersonDTO[] players;
}

public class RankingRewardDTO
{
    public string topic;
    public string message;
    public string type;
    public string target;
    public int ttl;
    public BadgeDTO badge;
    public ItemAmountDTO[] items;
    public string action;
    public int points;
    public int clubRankpoints;
    public int fishId;
    public int fishWeight;
    public int place;
    public string bucketStr;
}

public class ItemAmountDTO
{
    public int amount;
    public int itemId;
}

public class ResponseDTO
{
    /// <summary>
    /// Members typed object carry no shape here; any consumer has to cast or inspect them before
    /// use.
    /// </summary>
    public object[] achievements;
    public QuestsCategoryDTO[] quests;
    public object[] facepalm;
    public object dailyNewsDTO;
    public object repository;
    public OneOnOneMessageDTO[] oneOnOneMessages;

    public FisheryDTO[] fisheries;
    public object shopDTO;
    public object gaTracking;
    public ProfileDTO player;
    public object promotion;

    public FisheryDTO fishery;
}
