/*
 * Describes each server request the client can make as one immutable object, holding a response
 * type, an endpoint name in path, a repository-field flag and a delegate that produces the base
 * URL. The public static readonly fields form a fixed catalogue of these objects, created once
 * when the type is initialised. The constructors are protected, so entries can only be made by
 * this class or a subclass such as BuffMessageType. Entries that pass no URL delegate get
 * mobileJsonApi, which is looked up each time getUrl is invoked. Equals is not overridden, so
 * entries compare by reference and two entries with identical fields are still distinct.
 */
using System;

namespace BRARIMEX
{
    public class MessageType
    {
        /// <summary>
        /// Endpoint name. It is null for entries built without one, such as UPDATE_QUESTS, SHOP or
        /// NEED_TO_CHANGE_FISHERY, which then carry only a response type and the default URL
        /// delegate. ToString prints a null path as empty text, because string concatenation treats
        /// null as an empty string.
        /// </summary>
        public readonly string path;
        /// <summary>
        /// The type paired with this entry's response. It can be a DTO class, an array type such as
        /// QuestDTO[] or FisheryDTO[], or a primitive such as bool or int.
        /// </summary>
        public readonly Type responseType;
        /// <summary>
        /// Both constructors default this to true. Only SKIP_TUTORIAL, GET_FISH_INFO, START_QUEST,
        /// REFRESH_MESSAGES and REPORT pass false. ACCEPT_RODO passes true explicitly, which
        /// matches the default.
        /// </summary>
        public readonly bool hasRepositoryField;
        /// <summary>
        /// Kept as a delegate rather than a string, so the address is produced on every call
        /// instead of being fixed when the static fields are initialised.
        /// </summary>
        public readonly Func<string> getUrl;

        /// <summary>
        /// Overload for the default URL. It converts the method group mobileJsonApi to a
        /// Func&lt;string&gt; and chains to the main constructor. Because mobileJsonApi is a method
        /// and not a static field, the static entries below can use it during type initialisation
        /// whatever their declaration order. A static field declared later in the file would still
        /// be null at that point.
        /// </summary>
        protected MessageType(Type type, string path = null, bool hasRepositoryField = true) : this(type, mobileJsonApi, path, hasRepositoryField)
        {
        }

        /// <summary>
        /// Main constructor. It copies its arguments into the readonly fields without checking
        /// them, so a null type, path or delegate is stored exactly as given.
        /// </summary>
        protected MessageType(Type type, Func<string> getUrl, string path = null, bool hasRepositoryField = true)
        {
            responseType = type;
            this.path = path;
            this.getUrl = getUrl;
            this.hasRepositoryField = hasRepositoryField;
        }

        /// <summary>
        /// Default URL source. Each call asks _.BuildParams for the mobile JSON API URL, so any
        /// later change to that value is seen by every entry that uses the default.
        /// </summary>
        static string mobileJsonApi() => global::_.BuildParams.MobileJsonApiUrl();

        /// <summary>
        /// Text for logs and debugging only. For GET_INITIAL_DATA it yields "(FishMessage):
        /// responseType = " followed by the name that Type.ToString gives for InitialDataDTO, then
        /// ", path = getInitialData, hasRepository = True". bool.ToString capitalises the flag.
        /// </summary>
        public override string ToString()
        {
            return "(FishMessage): responseType = " + responseType + ", path = " + path + ", hasRepository = " +
                   hasRepositoryField;
        }

        /// <summary>
        /// Overload resolution picks the first constructor here. A string cannot convert to
        /// Func&lt;string&gt;, so the getUrl overload does not apply, and the trailing true binds
        /// to hasRepositoryField.
        /// </summary>
        public static readonly MessageType ACCEPT_RODO =
            new MessageType(typeof(ResponseDTO), "playerAcceptedRodo", true);

        /// <summary>
        /// Most entries pass only a type and a path. They therefore use the default URL delegate
        /// and keep hasRepositoryField set to true.
        /// </summary>
        public static readonly MessageType GET_INITIAL_DATA = new MessageType(typeof(InitialDataDTO), "getInitialData");
        public static readonly MessageType GET_FISHERY_INFO = new MessageType(typeof(FisheryInfoDTO), "getFisheryGeneralInfo");
        /// <summary>
        /// Uses the same response type and path as GET_FISHERY_INFO but is a separate object. Code
        /// can compare references to tell which of the two it was given, even though the data sent
        /// would be identical.
        /// </summary>
        public static readonly MessageType GET_FISHERY_INFO_WITHOUT_OPEN_WINDOW = new MessageType(typeof(FisheryInfoDTO), "getFisheryGeneralInfo");
        public static readonly MessageType REFRESH_FISHERY = new MessageType(typeof(FisheryDTO), "refreshFishery");
        /// <summary>
        /// Declared with the subclass type BuffMessageType and built by that subclass's constructor
        /// rather than this class's. Anything that subclass adds is reachable through this field
        /// without a cast.
        /// </summary>
        public static readonly BuffMessageType GET_BUFFS = new BuffMessageType(typeof(BuffsDTO), "getBuffs");
        public static readonly MessageType START_FISHING = new MessageType(typeof(StartFishingDTO), "startFishing");
        public static readonly MessageType REPEAT_FISHING = new MessageType(typeof(RepeatFishingDTO), "repeatFishing");
        public static readonly MessageType REPEAT_FISHING_FREE = new MessageType(typeof(RepeatFishingDTO), "repeatFishingFree");
        public static readonly MessageType FINISH_FISHING = new MessageType(typeof(FinishFishingDTO), "finishFishing");
        public static readonly MessageType GET_PLAYER_INFO = new MessageType(typeof(ProfileDTO), "getPlayerInfo");
        /// <summary>
        /// Positional false here binds to hasRepositoryField. With a string second argument this
        /// call resolves to the first constructor, as it does for ACCEPT_RODO.
        /// </summary>
        public static readonly MessageType SKIP_TUTORIAL = new MessageType(typeof(ProfileDTO), "skipTutorial", false);
        public static readonly MessageType GET_BACKPACK = new MessageType(typeof(BackpackDTO), "getBackpackNew");
        public static readonly MessageType ADD_BUFF = new MessageType(typeof(BuffsDTO), "addBuff");
        public static readonly MessageType GET_FISH_INFO = new MessageType(typeof(FishInfoDTO), "getFishInfo", false);
        public static readonly MessageType BUY_AND_ADD_BUFF = new MessageType(typeof(BuffsDTO), "buyAndAddBuff");
        public static readonly MessageType START_NET_FISHING = new MessageType(typeof(StartNetFishingDTO), "startNetFishing");
        public static readonly MessageType REQUEST_END_NET_FISHING_PRICE = new MessageType(typeof(RequestEndNetFishingPriceDTO), "requestEndNetFishingPrice");
        public static readonly MessageType BUY = new MessageType(typeof(BoughtDTO), "buy");
        public static readonly MessageType IS_IN_BACKPACK = new MessageType(typeof(IsInBackpackDTO), "isInBackpack");
        public static readonly MessageType END_NET_FISHING = new MessageType(typeof(EndNetFishingDTO), "endNetFishing");
        /// <summary>
        /// Same type and path ("getBuffs") as GET_BUFFS, but a distinct instance, so the two can
        /// only be told apart by reference.
        /// </summary>
        public static readonly BuffMessageType GET_BUFFS_AFTER_CHANGE_FISHERY = new BuffMessageType(typeof(BuffsDTO), "getBuffs");
        /// <summary>
        /// Marked Obsolete, so the compiler warns wherever this field is used. It is still
        /// initialised like every other entry and still points at "getPromopacks".
        /// </summary>
        [Obsolete]
        public static readonly MessageType GET_PROMOPACK = new MessageType(typeof(PromopackDTO), "getPromopacks");
        public static readonly MessageType GET_PLAYER_STATS = new MessageType(typeof(PlayerStatsDTO), "getPlayerStats");
        public static readonly MessageType CHOOSE_TALENT_GROUP = new MessageType(typeof(PlayerStatsDTO), "chooseTalentGroup");
        public static readonly MessageType BUY_NEXT_LEVEL_OF_TALENT = new MessageType(typeof(PlayerStatsDTO), "buyNextLevelOfTalent");
        public static readonly MessageType RESET_TALENT_PATHS = new MessageType(typeof(PlayerStatsDTO), "resetTalents");
        public static readonly MessageType START_TRAINING = new MessageType(typeof(TrainingDTO), "startTraining");
        public static readonly MessageType SKIP_TRAINING = new MessageType(typeof(Nothing), "skipTraining");
        public static readonly MessageType INVALIDATE_TRAINING = new MessageType(typeof(TrainingDTO), "invalidateTraining");
        public static readonly MessageType EXCHANGE_KNOWLEDGE = new MessageType(typeof(Nothing), "exchangeKnowledge");
        public static readonly MessageType BUY_MORE_TROPHIES = new MessageType(typeof(TrophiesDTO), "buyMoreTrophies");
        public static readonly MessageType GET_MY_TROPHIES = new MessageType(typeof(TrophiesDTO), "getMyTrophies");
        public static readonly MessageType ADD_TROPHY = new MessageType(typeof(TrophiesDTO), "addTrophy");
        /// <summary>
        /// An array response type, so the paired response is a sequence of QuestDTO rather than a
        /// single object. GET_CLUB_MEMBERS, GET_DUELS_BUCKETS and others follow the same pattern.
        /// </summary>
        public static readonly MessageType GET_QUESTS = new MessageType(typeof(QuestDTO[]), "getQuests");
        public static readonly MessageType OBTAIN_FISHERY_PASS = new MessageType(typeof(StatusDTO), "obtainFisheryPass");
        public static readonly MessageType ACKNOWLEDGE_QUEST = new MessageType(typeof(AcknowledgeQuestDTO), "acknowledgeQuest");
        public static readonly MessageType SKIP_QUEST = new MessageType(typeof(SkipExchangeQuestDTO), "bribeQuest");
        public static readonly MessageType EXCHANGE_QUEST = new MessageType(typeof(SkipExchangeQuestDTO), "skipQuest");
        /// <summary>
        /// A plain bool as response type; START_QUEST below does the same but also turns off the
        /// repository field.
        /// </summary>
        public static readonly MessageType VISIT_QUEST = new MessageType(typeof(bool), "visitQuest");
        public static readonly MessageType START_QUEST = new MessageType(typeof(bool), "startQuest", false);
        /// <summary>
        /// No path is given, so path stays null. This entry pairs only a response type,
        /// QuestsCategoryDTO[], with the default URL.
        /// </summary>
        public static readonly MessageType UPDATE_QUESTS = new MessageType(typeof(QuestsCategoryDTO[]));
        public static readonly MessageType GET_CHAMPIONSHIP_INFO = new MessageType(typeof(ChampionshipDTO), "getChampionshipInfo");
        public static readonly MessageType GET_PREV_CHAMPIONSHIP_INFO = new MessageType(typeof(ChampionshipDTO), "getPrevChampionshipInfo");
        /// <summary>
        /// Another entry without a path, like UPDATE_QUESTS. Its response type is an array of
        /// OneOnOneMessageDTO.
        /// </summary>
        public static readonly MessageType ONE_ON_ONE_MESSAGE = new MessageType(typeof(OneOnOneMessageDTO[]));
        public static readonly MessageType REFRESH_MESSAGES = new MessageType(typeof(ResponseDTO), "refreshMessages", false);
        public static readonly MessageType LEVEL_INFO = new MessageType(typeof(LevelInfoDTO), "getLevelInfo");
        public static readonly MessageType NEWS_READ = new MessageType(typeof(NewsDTO[]), "newsRead");
        public static readonly MessageType GET_FISH_EVENT_HUB = new MessageType(typeof(EventHubDTO), "getFishEventHub");
        public static readonly MessageType GET_SHORT_FISH_EVENT = new MessageType(typeof(EventShortMainDTO), "getShortFishEvent");
        public static readonly MessageType GET_ALBUM_EVENT = new MessageType(typeof(EventAlbumMainDTO), "getAlbumEvent");
        public static readonly MessageType GET_ALBUM_EVENT_DAY = new MessageType(typeof(DayDTO), "getAlbumEventDay");
        public static readonly MessageType GET_ALBUM_EVENT_RANK = new MessageType(typeof(SeasonalFishEventRankDTO), "getAlbumEventRank");
        public static readonly MessageType GET_SEASONAL_FISH_EVENT = new MessageType(typeof(EventInHubDTO), "getSeasonalFishEvent");
        public static readonly MessageType GET_SEASONAL_FISH_EVENT_DAY = new MessageType(typeof(EventSeasonalMainDayDTO), "getSeasonalFishEventDay");
        public static readonly MessageType GET_SEASONAL_FISH_EVENT_RANK = new MessageType(typeof(SeasonalFishEventRankDTO), "getSeasonalFishEventRank");
        /// <summary>
        /// Read into GetEventRankingDTO, the ranking that EventsSystem.getEventRanking hands on.
        /// </summary>
        public static readonly MessageType GET_EVENT_RANKING = new MessageType(typeof(GetEventRankingDTO), "getEventRanking");
        public static readonly MessageType GET_FISH_EVENT_RANK_REWARDS = new MessageType(typeof(EventRewardDTO[]), "getFishEventRankRewards");
        public static readonly MessageType GET_BLACKJACK_SHOP = new MessageType(typeof(EventShopDTO), "getBlackjackEventShop");
        public static readonly MessageType GET_BLACKJACK_EVENT = new MessageType(typeof(EventBlackjackDTO), "getBlackJackEvent");
        /// <summary>
        /// The field name and the path differ here. Callers get "leaveBlackjackRoom" through this
        /// entry, and LEAVE_BLACKJACK_ROOM sends "forfeitBlackjackRoom". Going by the field name
        /// alone gives the wrong endpoint.
        /// </summary>
        public static readonly MessageType LEAVE_BLACKJACK_QUEUE = new MessageType(typeof(RoomStatusDTO), "leaveBlackjackRoom");
        public static readonly MessageType LEAVE_BLACKJACK_ROOM = new MessageType(typeof(RoomStatusDTO), "forfeitBlackjackRoom");
        public static readonly MessageType GET_BLACKJACK_RANK_DTO = new MessageType(typeof(BJRankDTO), "getBlackjackEventRank");
        public static readonly MessageType CHECK_BLACKJACK_ROOM = new MessageType(typeof(RoomStatusDTO), "checkBlackjackRoom");
        public static readonly MessageType GET_DUELS_QUEUE = new MessageType(typeof(DuelsQueueDTO), "getDuelsQueue");
        public static readonly MessageType CHECK_QUEUE = new MessageType(typeof(DuelQueueStatusDTO), "checkQueueStatus");
        public static readonly MessageType LEAVE_QUEUE = new MessageType(typeof(DuelQueueStatusDTO), "leaveQueue");
        public static readonly MessageType GET_DUELS_RANK = new MessageType(typeof(RankDTO), "getDuelsRank");
        public static readonly MessageType GET_DUELS_BUCKETS = new MessageType(typeof(DuelBucketIdDTO[]), "getDuelsBuckets");
        public static readonly MessageType FORFEIT_DUEL = new MessageType(typeof(ResponseDTO), "forfeitDuel");
        public static readonly MessageType CHECK_DUEL = new MessageType(typeof(ResponseDTO), "checkDuelStatus");
        public static readonly MessageType CLAIM_DUEL_REWARD = new MessageType(typeof(ResponseDTO), "claimDuelReward");
        public static readonly MessageType GET_DONATE_EVENT = new MessageType(typeof(DonateEventPrimaryDTO), "getDonateEvent");
        public static readonly MessageType GET_DONATE_EVENT_DAY = new MessageType(typeof(DonateEventDayDTO), "getDonateEventDay");
        public static readonly MessageType GET_DONATE_EVENT_RANK = new MessageType(typeof(DonateRankingDTO), "getDonateEventRank");
        public static readonly MessageType DONATE_CURRENCY = new MessageType(typeof(DonateEventPrimaryDTO), "donateCurrency");
        /// <summary>
        /// The response type is a nested type, written with the outer DTO as qualifier. Moving or
        /// renaming the nested type breaks this reference.
        /// </summary>
        public static readonly MessageType DONATE_ITEM = new MessageType(typeof(DonateEventDTO.AfterDonateItemDTO), "donateItems");
        public static readonly MessageType GET_MAGAZINE_EVENT = new MessageType(typeof(MagazineEventDTO), "getMagazineEvent");
        public static readonly MessageType GET_MAGAZINE_EVENT_DAY = new MessageType(typeof(JS.Data), "getMagazineEventDay");
        public static readonly MessageType GET_MAGAZINE_EVENT_RANK = new MessageType(typeof(MagazineEventRankDTO), "getMagazineEventRank");
        public static readonly MessageType ENTER_SEASONAL_EVENT = new MessageType(typeof(EventInHubDTO), "enterSeasonalEvent");
        public static readonly MessageType ENTER_SHORT_EVENT = new MessageType(typeof(EventInHubDTO), "enterShortEvent");
        public static readonly MessageType ENTER_ALBUM_EVENT = new MessageType(typeof(EventInHubDTO), "enterAlbumEvent");
        public static readonly MessageType ENTER_DONATE_EVENT = new MessageType(typeof(EventInHubDTO), "enterDonateEvent");
        public static readonly MessageType ENTER_MAGAZINE_EVENT = new MessageType(typeof(EventInHubDTO), "enterMagazineEvent");
        public static readonly MessageType GET_LOTTERY_EVENT = new MessageType(typeof(LotteryEventDTO), "getLotteryEvent");
        public static readonly MessageType GET_LOTTERY_EVENT_DAY = new MessageType(typeof(LotteryEventDayDTO), "getLotteryEventDay");
        public static readonly MessageType BUY_LOTTERY_EVENT_TICKET = new MessageType(typeof(LotteryEventDayDTO), "buyLotteryEventTicket");
        /// <summary>
        /// The entries from here through FACEPALM pass no path. Each holds only a response type,
        /// with the default URL and hasRepositoryField set to true.
        /// </summary>
        public static readonly MessageType FISHERY_UPDATED = new MessageType(typeof(FisheryDTO));
        public static readonly MessageType FISHERIES_UPDATED = new MessageType(typeof(FisheryDTO[]));
        public static readonly MessageType SHOP = new MessageType(typeof(ShopDTO));
        public static readonly MessageType PROMOTION = new MessageType(typeof(CurrentPromotionDTO));
        /// <summary>
        /// A bare int response type, with no path.
        /// </summary>
        public static readonly MessageType NEED_TO_CHANGE_FISHERY = new MessageType(typeof(int));
        public static readonly MessageType FACEPALM = new MessageType(typeof(FacepalmDTO[]));
        /// <summary>
        /// Uses a named argument to turn off hasRepositoryField. Skipping the named argument would
        /// need a positional value, and getUrl stays on the default.
        /// </summary>
        public static readonly MessageType REPORT = new MessageType(typeof(ReportDTO), "report", hasRepositoryField: false);
        public static readonly MessageType GET_TOURNAMENT_INFO = new MessageType(typeof(GetTournamentInfoDTO), "getRankingRoom");
        /// <summary>
        /// The path includes a numeric suffix that the field name lacks. The string is sent as
        /// written, so keep it as it is when renaming the field.
        /// </summary>
        public static readonly MessageType PARTICIPATE_IN_TOURNAMENT = new MessageType(typeof(GetTournamentInfoDTO), "participateInRoomRanking2");
        public static readonly MessageType GET_ALBUM_MAIN_PAGE = new MessageType(typeof(AlbumMainPageDTO), "getAlbumPage");
        /// <summary>
        /// Shares the path "getAlbumPage" with GET_ALBUM_MAIN_PAGE but names AlbumContinentFishDTO
        /// as its response type. Which entry a caller picks decides the type paired with that one
        /// endpoint.
        /// </summary>
        public static readonly MessageType GET_ALBUM_FISH_FOR_CONTINENT = new MessageType(typeof(AlbumContinentFishDTO), "getAlbumPage");
        public static readonly MessageType GET_ALBUM_RANKING = new MessageType(typeof(FishAlbumRankDTO), "getAlbumRanking");
        public static readonly MessageType GET_AVAILABLE_GIFTS = new MessageType(typeof(GiftingDTO), "getAvailableGifts");
        public static readonly MessageType SEND_GIFT = new MessageType(typeof(SuccessDTO), "sendGiftToSomeone");
        public static readonly MessageType GET_LEVEL_RANK = new MessageType(typeof(LevelRankDTO), "getLevelRank");
        public static readonly MessageType GET_BIGGEST_FISH_RANK = new MessageType(typeof(FishRankDTO), "getFishRank");
        public static readonly MessageType APPLY_DAILY_BONUS = new MessageType(typeof(DailyBonusRewardDTO), "applyDailyBonus");
        public static readonly MessageType CLUB_SHOUT = new MessageType(typeof(SuccessDTO), "clubShout");
        public static readonly MessageType CLUB_BUFF_SEND = new MessageType(typeof(SuccessDTO), "clubBuffSend");
        public static readonly MessageType CLUB_BUFF_SEND_REQUEST = new MessageType(typeof(BuffSendRequestDTO), "clubBuffSendRequest");
        public static readonly MessageType EDIT_CLUB = new MessageType(typeof(ClubFrontDTO), "editClub");
        public static readonly MessageType REMOVE_CLUB = new MessageType(typeof(SuccessDTO), "removeClub");
        public static readonly MessageType REJECT_CLUB_APPLICATION = new MessageType(typeof(SuccessDTO), "rejectClubApplication");
        public static readonly MessageType ACCEPT_CLUB_APPLICATION = new MessageType(typeof(SuccessDTO), "acceptClubApplication");
        public static readonly MessageType GET_CLUB_APPLICATIONS = new MessageType(typeof(ClubApplicant[]), "getClubApplications");
        public static readonly MessageType CREATE_CLUB = new MessageType(typeof(ClubFrontDTO), "createClub");
        public static readonly MessageType GET_CLUB_SETTINGS = new MessageType(typeof(ClubSettingDTO[]), "getClubSettings");
        public static readonly MessageType GET_CLUB = new MessageType(typeof(ClubFrontDTO), "getClub");
        public static readonly MessageType GET_CLUB_RANKING = new MessageType(typeof(ClubRankingDTO), "getClubRanking");
        public static readonly MessageType LEAVE_CLUB = new MessageType(typeof(SuccessDTO), "leaveClub");
        public static readonly MessageType GET_SUGGESTED_CLUBS = new MessageType(typeof(ClubListDTO), "getSuggestedClubs");
        public static readonly MessageType ENTER_CLUB = new MessageType(typeof(SuccessDTO), "enterClub");
        public static readonly MessageType APPLY_CLUB = new MessageType(typeof(SuccessDTO), "applyToClub");
        public static readonly MessageType GET_CLUB_MEMBERS = new MessageType(typeof(ClubMemberDTO[]), "getClubMembers");
        /// <summary>
        /// Like VISIT_QUEST, a club action whose response type is a plain bool rather than a DTO.
        /// </summary>
        public static readonly MessageType KICK_FROM_CLUB = new MessageType(typeof(bool), "kickFromClub");
        public static readonly MessageType SEND_CLUB_GIFT_REQUEST_MESSAGE = new MessageType(typeof(SuccessDTO), "sendClubGiftRequestMessage");
        public static readonly MessageType CLUB_SHOUTBOX_FETCH = new MessageType(typeof(ShoutboxFetchDTO), "clubShoutboxFetch");
        public static readonly MessageType CLUB_SEARCH = new MessageType(typeof(ClubListDTO), "searchClub");
        public static readonly MessageType DISTRIBUTE_CLUB_BONUS = new MessageType(typeof(DistributeDTO), "distributeClubBonus");
        public static readonly MessageType CLUB_BONUS_AVAILABLE = new MessageType(typeof(AvailableDTO), "clubBonusAvailable");
        public static readonly MessageType GET_ADVERTISEMENT_REWARD_INFO = new MessageType(typeof(AvailableDTO), "getAdvertisementRewardInfo");
        public static readonly MessageType WATCHING_ADVERTISEMENT = new MessageType(typeof(AvailableDTO), "watchingAdvertisement");
        public static readonly MessageType AD_WATCHING = new MessageType(typeof(AvailableDTO), "adWatching");
        public static readonly MessageType REPORT_APPS = new MessageType(typeof(SuccessDTO), "reportApps");
        public static readonly MessageType AD_ATTEMPT = new MessageType(typeof(SuccessDTO), "adAttempt");
        public static readonly MessageType AD_ATTEMPT_PLACEMENT = new MessageType(typeof(SuccessDTO), "adAttemptPlacement");
        public static readonly MessageType ADS_ELIGIBILITY = new MessageType(typeof(AdsDTO), "adsEligibility");
        public static readonly MessageType GET_AD_REWARD = new MessageType(typeof(RewardDTO), "getAdRewards");
        /// <summary>
        /// GET_STAGE and GET_MAGAZINES pass no path, unlike OPEN_MAGAZINE and CLOSE_MAGAZINE, which
        /// name one.
        /// </summary>
        public static readonly MessageType GET_STAGE = new MessageType(typeof(StageDTO));
        public static readonly MessageType GET_MAGAZINES = new MessageType(typeof(MagazinesDTO));
        public static readonly MessageType OPEN_MAGAZINE = new MessageType(typeof(MagazineDTO), "openMagazine");
        public static readonly MessageType CLOSE_MAGAZINE = new MessageType(typeof(MagazineDTO), "closeMagazine");
        public static readonly MessageType CLAIM_SUBSCRIPTION = new MessageType(typeof(SubscribtionDTO), "claimSubscription");
        /// <summary>
        /// The field name mentions the event shop, but the path sent is the shorter "buyInShop".
        /// </summary>
        public static readonly MessageType BUY_IN_EVENT_SHOP = new MessageType(typeof(SuccessDTO), "buyInShop");
        public static readonly MessageType GET_TREASURE_BOX_REWARD = new MessageType(typeof(TreasureBoxRewardDTO), "getTreasureBoxReward");
        /// <summary>
        /// The path "grantTreasureBoxReward" differs from the field name CLAIM_TREASURE_BOX. The
        /// response type is SuccessDTO, not the reward DTO used by GET_TREASURE_BOX_REWARD.
        /// </summary>
        public static readonly MessageType CLAIM_TREASURE_BOX = new MessageType(typeof(SuccessDTO), "grantTreasureBoxReward");
        /// <summary>
        /// Last catalogue entry. Static readonly fields are initialised in textual order, and no
        /// entry reads another, so new entries can go anywhere in the list.
        /// </summary>
        public static readonly MessageType PURCHASE_IAP = new MessageType(typeof(Nothing), "purchaseIAP");
    }
}
