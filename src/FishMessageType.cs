/*
 * Fixed catalogue of message descriptors for the game's requests and replies. Each static instance
 * pairs a response Type with a path name, a hasRepositoryField flag and a getUrl delegate. Every
 * FishMessageType field here goes through the short constructor, which passes mobileJsonApi as
 * getUrl, so the URL comes from BuildParams each time getUrl is invoked rather than being fixed at
 * startup. Because the constructors are protected, new kinds can only be added as fields of this
 * class or of a derived type. Equality is not overridden, so two entries built from identical
 * arguments are still different objects.
 */
using _;
using System;

public class FishMessageType
{
    /// <summary>
    /// Arguments read as response type, then path, then hasRepositoryField. If left out, the path
    /// is null and the flag is true, so GET_INITIAL_DATA has GetInitialDataDTO, path getInitialData
    /// and flag true.
    /// </summary>
    public static readonly FishMessageType GET_INITIAL_DATA = new FishMessageType(typeof(GetInitialDataDTO), "getInitialData");
    /// <summary>
    /// GET_FISHERY_INFO_2_CHANGE and GET_FISHERY_INFO_2 have the same type and path, so their
    /// ToString output matches. Even so, a reference comparison between them is false, and they
    /// remain distinct as dictionary keys.
    /// </summary>
    public static readonly FishMessageType GET_FISHERY_INFO_2_CHANGE = new FishMessageType(typeof(GetFisheryInfoDTO), "getFisheryInfo2");
    public static readonly FishMessageType GET_FISHERY_INFO_2 = new FishMessageType(typeof(GetFisheryInfoDTO), "getFisheryInfo2");
    /// <summary>
    /// GET_BUFFS is declared as BuffMessageType rather than FishMessageType. It is built with the
    /// same type-and-path shape, BuffsDTO with getBuffs, and GET_BUFFS_AFTER_CHANGE_FISHERY repeats
    /// those arguments as a separate instance.
    /// </summary>
    public static readonly BuffMessageType GET_BUFFS = new BuffMessageType(typeof(BuffsDTO), "getBuffs");
    public static readonly FishMessageType START_FISHING = new FishMessageType(typeof(StartFishingDTO), "startFishing");
    public static readonly FishMessageType REPEAT_FISHING = new FishMessageType(typeof(RepeatFishingDTO), "repeatFishing");
    public static readonly FishMessageType REPEAT_FISHING_FREE = new FishMessageType(typeof(RepeatFishingDTO), "repeatFishingFree");
    public static readonly FishMessageType FINISH_FISHING = new FishMessageType(typeof(FinishFishingDTO), "finishFishing");
    public static readonly FishMessageType GET_PLAYER_INFO = new FishMessageType(typeof(ProfileDTO), "getPlayerInfo");
    /// <summary>
    /// SKIP_TUTORIAL passes false for hasRepositoryField. GET_FISH_INFO, START_QUEST,
    /// REFRESH_MESSAGES and REPORT do the same, five entries in all; every other FishMessageType
    /// field here keeps true.
    /// </summary>
    public static readonly FishMessageType SKIP_TUTORIAL = new FishMessageType(typeof(ProfileDTO), "skipTutorial", false);
    /// <summary>
    /// Paths need not echo the field name: GET_BACKPACK uses getBackpackNew and GET_FISH_INFO uses
    /// getFishInfo2. Match an entry by its path string.
    /// </summary>
    public static readonly FishMessageType GET_BACKPACK = new FishMessageType(typeof(BackpackDTO), "getBackpackNew");
    public static readonly FishMessageType ADD_BUFF = new FishMessageType(typeof(BuffsDTO), "addBuff");
    public static readonly FishMessageType GET_FISH_INFO = new FishMessageType(typeof(FishInfoDTO), "getFishInfo2", false);
    public static readonly FishMessageType BUY_AND_ADD_BUFF = new FishMessageType(typeof(BuffsDTO), "buyAndAddBuff");
    public static readonly FishMessageType START_NET_FISHING = new FishMessageType(typeof(StartNetFishingDTO), "startNetFishing");
    public static readonly FishMessageType REQUEST_END_NET_FISHING_PRICE = new FishMessageType(typeof(RequestEndNetFishingPriceDTO), "requestEndNetFishingPrice");
    public static readonly FishMessageType BUY = new FishMessageType(typeof(BoughtDTO), "buy");
    public static readonly FishMessageType IS_IN_BACKPACK = new FishMessageType(typeof(IsInBackpackDTO), "isInBackpack");
    public static readonly FishMessageType END_NET_FISHING = new FishMessageType(typeof(EndNetFishingDTO), "endNetFishing");

    public static readonly BuffMessageType GET_BUFFS_AFTER_CHANGE_FISHERY = new BuffMessageType(typeof(BuffsDTO), "getBuffs");

    public static readonly FishMessageType GET_PLAYER_STATS = new FishMessageType(typeof(PlayerStatsDTO), "getPlayerStats");

    public static readonly FishMessageType BUY_MORE_TROPHIES = new FishMessageType(typeof(TrophiesDTO), "buyMoreTrophies");
    public static readonly FishMessageType GET_MY_TROPHIES = new FishMessageType(typeof(TrophiesDTO), "getMyTrophies");
    public static readonly FishMessageType ADD_TROPHY = new FishMessageType(typeof(TrophiesDTO), "addTrophy");

    /// <summary>
    /// Response types include arrays such as QuestDTO[] here and value types such as bool for
    /// VISIT_QUEST and START_QUEST, so responseType is not always a DTO class.
    /// </summary>
    public static readonly FishMessageType GET_QUESTS = new FishMessageType(typeof(QuestDTO[]), "getQuests");
    public static readonly FishMessageType OBTAIN_FISHERY_PASS = new FishMessageType(typeof(StatusDTO), "obtainFisheryPass");
    public static readonly FishMessageType ACKNOWLEDGE_QUEST = new FishMessageType(typeof(AcknowledgeQuestDTO), "acknowledgeQuest");
    /// <summary>
    /// Field name and path cross over here: SKIP_QUEST carries bribeQuest and EXCHANGE_QUEST
    /// carries skipQuest, both with SkipExchangeQuestDTO.
    /// </summary>
    public static readonly FishMessageType SKIP_QUEST = new FishMessageType(typeof(SkipExchangeQuestDTO), "bribeQuest");
    public static readonly FishMessageType EXCHANGE_QUEST = new FishMessageType(typeof(SkipExchangeQuestDTO), "skipQuest");
    public static readonly FishMessageType VISIT_QUEST = new FishMessageType(typeof(bool), "visitQuest");
    public static readonly FishMessageType START_QUEST = new FishMessageType(typeof(bool), "startQuest", false);
    /// <summary>
    /// The string cast is required. A bare null converts equally well to String and to
    /// Func&lt;String&gt;, so the call would be ambiguous between the two constructors. The cast
    /// selects the short one, leaving path null, getUrl set to mobileJsonApi and the flag true.
    /// </summary>
    public static readonly FishMessageType UPDATE_QUESTS = new FishMessageType(typeof(QuestsCategoryDTO[]), (string)null);

    public static readonly FishMessageType GET_CHAMPIONSHIP_INFO = new FishMessageType(typeof(GetChampionshipDTO), "getChampionshipInfo");
    public static readonly FishMessageType GET_PREV_CHAMPIONSHIP_INFO = new FishMessageType(typeof(GetChampionshipDTO), "getPrevChampionshipInfo");

    /// <summary>
    /// Only a type is given, so path is null. The entries from FISHERY_UPDATED through FACEPALM
    /// below are built the same way.
    /// </summary>
    public static readonly FishMessageType ONE_ON_ONE_MESSAGE = new FishMessageType(typeof(OneOnOneMessageDTO[]));
    public static readonly FishMessageType REFRESH_MESSAGES = new FishMessageType(typeof(ResponseDTO), "refreshMessages", false);

    public static readonly FishMessageType LEVEL_INFO = new FishMessageType(typeof(LevelInfoDTO), "getLevelInfo");

    public static readonly FishMessageType NEWS_READ = new FishMessageType(typeof(NewsDTO[]), "newsRead");

    /// <summary>
    /// SeasonalEventDTO and GetEventRankingDTO are the same types the event windows read for
    /// quests, promotion and ranking.
    /// </summary>
    public static readonly FishMessageType SEASONAL_EVENT_ICON_INFO = new FishMessageType(typeof(SeasonalEventIconInfoDTO), "getSeasonalEventIconInfo");
    public static readonly FishMessageType GET_SEASONAL_EVENT = new FishMessageType(typeof(SeasonalEventDTO), "getSeasonalEvent");
    public static readonly FishMessageType GET_EVENT_RANKING = new FishMessageType(typeof(GetEventRankingDTO), "getEventRanking");

    public static readonly FishMessageType FISHERY_UPDATED = new FishMessageType(typeof(FisheryDTO));
    public static readonly FishMessageType FISHERIES_UPDATED = new FishMessageType(typeof(FisheryDTO[]));
    public static readonly FishMessageType SHOP = new FishMessageType(typeof(ShopDTO));
    public static readonly FishMessageType PROMOTION = new FishMessageType(typeof(CurrentPromotionDTO));
    /// <summary>
    /// typeof(Int32) is the same Type object as typeof(int), just as typeof(Boolean) for
    /// KICK_FROM_CLUB equals typeof(bool).
    /// </summary>
    public static readonly FishMessageType NEED_TO_CHANGE_FISHERY = new FishMessageType(typeof(Int32));
    public static readonly FishMessageType NEW_COMPONENTS = new FishMessageType(typeof(NewComponentsDTO));
    public static readonly FishMessageType FACEPALM = new FishMessageType(typeof(FacepalmDTO[]));
    public static readonly FishMessageType REPORT = new FishMessageType(typeof(ReportDTO), "report", false);
    public static readonly FishMessageType GET_TOURNAMENT_INFO = new FishMessageType(typeof(GetTournamentInfoDTO), "getRankingRoom");
    public static readonly FishMessageType PARTICIPATE_IN_TOURNAMENT = new FishMessageType(typeof(GetTournamentInfoDTO), "participateInRoomRanking2");

    /// <summary>
    /// The three talent entries share PlayerStatsDTO with GET_PLAYER_STATS, so the response type
    /// alone does not single out an entry.
    /// </summary>
    public static readonly FishMessageType CHOOSE_TALENT_GROUP = new FishMessageType(typeof(PlayerStatsDTO), "chooseTalentGroup");
    public static readonly FishMessageType BUY_NEXT_LEVEL_OF_TALENT = new FishMessageType(typeof(PlayerStatsDTO), "buyNextLevelOfTalent");
    public static readonly FishMessageType RESET_TALENT_PATHS = new FishMessageType(typeof(PlayerStatsDTO), "resetTalents");

    public static readonly FishMessageType GET_ALBUM_MAIN_PAGE = new FishMessageType(typeof(AlbumMainPageDTO), "getAlbumMainPage");
    public static readonly FishMessageType GET_ALBUM_FISH_FOR_CONTINENT = new FishMessageType(typeof(AlbumContinentFishDTO), "getAlbumFishForContinent");
    public static readonly FishMessageType GET_ALBUM_RANKING = new FishMessageType(typeof(FishAlbumRankDTO), "getAlbumRanking");
    
    public static readonly FishMessageType GET_AVAILABLE_GIFTS = new FishMessageType(typeof(GiftingDTO), "getAvailableGifts");
    public static readonly FishMessageType SEND_GIFT = new FishMessageType(typeof(SuccessDTO), "sendGiftToSomeone");
    public static readonly FishMessageType GET_LEVEL_RANK = new FishMessageType(typeof(LevelRankDTO), "getLevelRank");
    public static readonly FishMessageType GET_BIGGEST_FISH_RANK = new FishMessageType(typeof(FishRankDTO), "getFishRank");
    public static readonly FishMessageType APPLY_DAILY_BONUS = new FishMessageType(typeof(DailyBonusRewardDTO), "applyDailyBonus");

    /// <summary>
    /// Nine of the club entries reply with SuccessDTO and differ only in path.
    /// </summary>
    public static readonly FishMessageType CLUB_SHOUT = new FishMessageType(typeof(SuccessDTO), "clubShout");
    public static readonly FishMessageType CLUB_BUFF_SEND = new FishMessageType(typeof(SuccessDTO), "clubBuffSend");
    public static readonly FishMessageType CLUB_BUFF_SEND_REQUEST = new FishMessageType(typeof(BuffSendRequestDTO), "clubBuffSendRequest");
    public static readonly FishMessageType EDIT_CLUB = new FishMessageType(typeof(ClubFrontDTO), "editClub");
    public static readonly FishMessageType REMOVE_CLUB = new FishMessageType(typeof(SuccessDTO), "removeClub");
    public static readonly FishMessageType REJECT_CLUB_APPLICATION = new FishMessageType(typeof(SuccessDTO), "rejectClubApplication");
    public static readonly FishMessageType ACCEPT_CLUB_APPLICATION = new FishMessageType(typeof(SuccessDTO), "acceptClubApplication");
    public static readonly FishMessageType GET_CLUB_APPLICATIONS = new FishMessageType(typeof(ClubApplicant[]), "getClubApplications");
    public static readonly FishMessageType CREATE_CLUB = new FishMessageType(typeof(ClubFrontDTO), "createClub");
    public static readonly FishMessageType GET_CLUB_SETTINGS = new FishMessageType(typeof(ClubSettingDTO[]), "getClubSettings");
    public static readonly FishMessageType GET_CLUB = new FishMessageType(typeof(ClubFrontDTO), "getClub");
    public static readonly FishMessageType GET_CLUB_RANKING = new FishMessageType(typeof(ClubRankingDTO), "getClubRanking");
    public static readonly FishMessageType LEAVE_CLUB = new FishMessageType(typeof(SuccessDTO), "leaveClub");
    public static readonly FishMessageType GET_SUGGESTED_CLUBS = new FishMessageType(typeof(ClubListDTO), "getSuggestedClubs");
    public static readonly FishMessageType ENTER_CLUB = new FishMessageType(typeof(SuccessDTO), "enterClub");
    public static readonly FishMessageType APPLY_CLUB = new FishMessageType(typeof(SuccessDTO), "applyToClub");
    public static readonly FishMessageType GET_CLUB_MEMBERS = new FishMessageType(typeof(ClubMemberDTO[]), "getClubMembers");
    public static readonly FishMessageType KICK_FROM_CLUB = new FishMessageType(typeof(Boolean), "kickFromClub");
    public static readonly FishMessageType SEND_CLUB_GIFT_REQUEST_MESSAGE = new FishMessageType(typeof(SuccessDTO), "sendClubGiftRequestMessage");
    public static readonly FishMessageType CLUB_SHOUTBOX_FETCH = new FishMessageType(typeof(ShoutboxFetchDTO), "clubShoutboxFetch");
    public static readonly FishMessageType CLUB_SEARCH = new FishMessageType(typeof(ClubListDTO), "searchClub");
    public static readonly FishMessageType DISTRIBUTE_CLUB_BONUS = new FishMessageType(typeof(DistributeDTO), "distributeClubBonus");

    public static readonly FishMessageType GET_ADVERTISEMENT_REWARD_INFO = new FishMessageType(typeof(AvailableDTO), "getAdvertisementRewardInfo");
    public static readonly FishMessageType WATCHING_ADVERTISEMENT = new FishMessageType(typeof(AvailableDTO), "watchingAdvertisement");
    public static readonly FishMessageType REPORT_APPS = new FishMessageType(typeof(SuccessDTO), "reportApps");
    public static readonly FishMessageType AD_ATTEMPT = new FishMessageType(typeof(SuccessDTO), "adAttempt");

    /// <summary>
    /// The name given at construction, or null for the type-only entries.
    /// </summary>
    public readonly String path;
    public readonly Type responseType;
    /// <summary>
    /// Set once by the full constructor. It is false only where a field passes false explicitly.
    /// </summary>
    public readonly bool hasRepositoryField;
    /// <summary>
    /// A delegate rather than a string, so the URL is produced each time it is invoked. For every
    /// FishMessageType field here it points at mobileJsonApi.
    /// </summary>
    public readonly Func<String> getUrl;

    /// <summary>
    /// Forwards to the full constructor with mobileJsonApi converted to Func&lt;String&gt;. path
    /// defaults to null and hasRepositoryField to true.
    /// </summary>
    protected FishMessageType(Type type, String path = null, bool hasRepositoryField = true)
        : this(type, mobileJsonApi, path, hasRepositoryField)
    {
    }

    /// <summary>
    /// Copies all four arguments as given, without checks. A derived type can pass its own getUrl
    /// here.
    /// </summary>
    protected FishMessageType(Type type, Func<String> getUrl, String path = null, bool hasRepositoryField = true)
    {
        this.responseType = type;
        this.path = path;
        this.getUrl = getUrl;
        this.hasRepositoryField = hasRepositoryField;
    }

    /// <summary>
    /// The default getUrl target; it reads BuildParams.mobileJsonApiUrl afresh on every call.
    /// </summary>
    private static String mobileJsonApi()
    {
        return BuildParams.mobileJsonApiUrl();
    }

    /// <summary>
    /// Concatenation turns a null path into nothing and the bool into True or False. VISIT_QUEST
    /// prints (FishMessage): responseType = System.Boolean, path = visitQuest, hasRepository =
    /// True.
    /// </summary>
    public override string ToString()
    {
        return "(FishMessage): responseType = " + responseType + ", path = " + path + ", hasRepository = " + hasRepositoryField; ;
    }
}
