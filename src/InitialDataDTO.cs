/*
 * Gathers the startup payload into one object. Most fields are plain data, but two setters reach
 * into other systems: assigning shop stores the value and then has the shop model update its
 * promotions, and assigning shop_restrictions copies each entry's remaining count into the shop
 * system's restrictions table, keyed by id.
 */
using System.Collections.Generic;


public class InitialDataDTO
{
  public NewsDTO[] news;
  public NetPaymentDTO netPayment;
  public ImagesDTO images;
  public ProfileDTO profile;
  public ShopItemDTO[] inactiveFish;
  public DailyBonusDTO dailyBonus;
  public TutorialQuestDTO[] tutorial;
  public SplashDTO[] splashes;
  public FriendDTO[] friends;
  public ContinentDTO[] continents;
  public MobileApiDTO mobileApi;
  public InitSettingsDTO initSettings;
  public SoundDTO[] sounds;
  public CurrentPromotionDTO currentPromotion;
  public ClubSymbolsDTO club;
  public DailyNewsDTO dailyNews;
  public FisheryDTO[] fisheries;
  public RewardDTO[] newFriendRewards;
  public LockedFeaturesDTO lockedFeatures;
  public InitialSubscribtionDTO subscriptions;

  private ShopDTO _Shop;
  public ShopDTO shop
  {
    get
    {
      return _Shop;
    }
    set
    {
      _Shop = value;
      // Runs on every assignment, so the shop model is updated with whatever value arrives,
      // including null.
      _.Model.ShopModel.UpdatePromotions(value);
    }
  }

  /// <summary>
  /// Write-only property; a repeated id keeps the last value, e.g. id 4 with 2 and then id 4 with 1
  /// leaves 1.
  /// </summary>
  public ShopRestrictionDTO[] shop_restrictions
  {
    set
    {
      Dictionary<int,int> table = _.GetSystem<ShopSystem>().Restrictions;
      foreach(ShopRestrictionDTO sr in value)
      {
        table[sr.id] = sr.remaining;
      }
    }
  }

  public FactsDTO facts;

  public bool player_accepted_rodo;
  public BucketsDTO buckets;
  public string mobilePaymentsGroup;
}
