/*
 * Groups the client's state models, which the constructor creates, and offers read-only shortcuts
 * into _.InitialData that return null until initial data is loaded. Promopack keeps the per-second
 * timer subscription and the OnPromopackChange event in step with the current pack. Restart drops
 * only the promopack listeners and leaves the models as they are.
 */
using System;   //Action
using System.Linq; //Select

public class GameModel {
    public ShopModel ShopModel;
    public BackpackDTO Backpack;
	public BackpackModel BackpackModel;
	public FisheryModel FisheryModel;
    public NewsData News;
    public ProfileModel ProfileModel;
    public BuffsModel BuffsModel;
    public GoldpackPromotionModel GoldpackPromotion;
	public ShopPromotionModel ShopPromotion;
	public QuestsModel QuestsModel;
	public ChampionshipModel ChampionshipModel;
	public SoundModel SoundModel;
    public SeasonalEventDTO seasonalEvents;
    /// <summary>
    /// Starts false and changes only through SetPaymentsRedesignEnabled, which also logs the new
    /// value.
    /// </summary>
    public bool IsPaymentsRedesignOn { get; private set; }

    public GameModel() {
        ShopModel = new ShopModel();
        BackpackModel = new BackpackModel ();
		FisheryModel = new FisheryModel ();
		ProfileModel = new ProfileModel ();
		BuffsModel = new BuffsModel ();
		QuestsModel = new QuestsModel ();
		GoldpackPromotion = new GoldpackPromotionModel();
        ShopPromotion = new ShopPromotionModel();
        ChampionshipModel = new ChampionshipModel ();
        this.News = new NewsData();
        IsPaymentsRedesignOn = false;
    }

    internal void Restart() {
        // Removes every OnPromopackChange subscriber, so listeners must subscribe again after a
        // restart.
        OnPromopackChange = null;
    }

    public event Action OnPromopackChange;

    /// <summary>
    /// Assigning this field directly skips the timer rewiring and the change event that the
    /// Promopack setter performs.
    /// </summary>
    public PromopackDTO _Promopack;
    public PromopackDTO Promopack {
        get {
            return _Promopack;
        }
        set {
            // A change counts only when null-ness differs or the StoreId differs, so a new object
            // with the same StoreId is ignored and the old object stays stored and ticking.
            if (_Promopack == null && value != null 
                || _Promopack != null && value == null
                || _Promopack != null && value != null && _Promopack.StoreId != value.StoreId
                ) {

                // Unhooks the old pack first so its Timer_onEachSecond stops running once it is
                // replaced.
                if(_Promopack != null)
                    _.Timer.onEachSecond -= _Promopack.Timer_onEachSecond;

                _Promopack = value;
                
                if (value != null) {
                    _.Timer.onEachSecond += value.Timer_onEachSecond;
                    // The callback given to IsInStore ignores the answer it receives.
                    value.IsInStore(isIt => { });
                }

                // Raised after the new value is stored, so handlers reading Promopack see the new
                // pack or null.
                if(OnPromopackChange != null) OnPromopackChange();
            }
        }
    }

    /// <summary>
    /// This and the shortcuts below read straight from _.InitialData on each access and never
    /// cache.
    /// </summary>
    public ProfileDTO Profile { get { return _.InitialData == null ? null : _.InitialData.profile; } }

    public NetPaymentDTO NetPayment {
        get {
            return _.InitialData == null ? null : _.InitialData.netPayment;
        }
    }

    public ContinentDTO[] Continents { get { return _.InitialData == null ? null : _.InitialData.continents; } }
    public FriendDTO[] Friends { get { return _.InitialData == null ? null : _.InitialData.friends; } }
    public RewardDTO[] NewFriendRewards { get { return _.InitialData == null ? null : _.InitialData.newFriendRewards; } }
    public InitSettingsDTO InitSettings { get { return _.InitialData == null ? null : _.InitialData.initSettings; } }
    public DailyBonusDTO DailyBonus { get { return _.InitialData == null ? null : _.InitialData.dailyBonus; } }
    public LockedFeaturesDTO LockedFeatures { get { return _.InitialData == null ? null : _.InitialData.lockedFeatures; } }
    public MobileApiDTO MobileApi { get { return _.InitialData == null ? null : _.InitialData.mobileApi; } }
    public SplashDTO[] Splashes { get { return _.InitialData == null ? null : _.InitialData.splashes; } }
    public BucketsDTO Buckets { get { return _.InitialData == null ? null : _.InitialData.buckets; } }

    public void SetPaymentsRedesignEnabled(bool enabled) {
        UnityEngine.Debug.Log("GameModel.IsPaymentsRedesignOn = " + enabled);
        IsPaymentsRedesignOn = enabled; 
    }
}
