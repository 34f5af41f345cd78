/*
 * Receives batches of one-on-one server messages, finds a handler by each message's "type" string,
 * and opens the matching window or updates game state. Handlers are OneOnOneMessageType objects
 * that add themselves to a shared static list when this system's fields are initialized. A counter
 * lets popups hold delivery: while it is above zero, incoming messages are queued. A delayed
 * unlock that brings it back to zero replays the queue in arrival order. Several handlers fetch
 * player profiles asynchronously before opening their window, and RankingResultPopup lays out a
 * ranking reward with an optional leading badge slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using IviDecoders.Stores;
using P31RestKit;
using BRARIMEX;
using BRARIMEX.Rating;
using static BRARIMEX.Rating.Context;

#region Main OneOnOneMessage System

public class OneOnOneMessageSystem : AGameSystem
{
    /// <summary>
    /// Count of outstanding Block calls. Zero means messages are handled as they arrive, and
    /// UnlockAsync keeps it from dropping below zero.
    /// </summary>
    private int IsBlocked;

    /// <summary>
    /// Shared by every instance and filled by the OneOnOneMessageType constructor. GetByType
    /// returns the first entry with a matching Type, so if the system is constructed more than
    /// once, the earliest registrations answer lookups.
    /// </summary>
    public static List<OneOnOneMessageType> Messages = new List<OneOnOneMessageType>();

    /// <summary>
    /// Registered with no handler, so a "rewardMessage" message reaches the unknown-type warning in
    /// ProcessMessage.
    /// </summary>
    readonly OneOnOneMessageType rewardMessage = new OneOnOneMessageType("rewardMessage", true);
    /// <summary>
    /// The same handler serves "championship" and "tournament"; ProcessChampionships branches on
    /// the message's action field, not on its type.
    /// </summary>
    readonly OneOnOneMessageType championship = new OneOnOneMessageType("championship", true, ProcessChampionships);

    readonly OneOnOneMessageType smallWithText = new OneOnOneMessageType("SmallWithText", true, ProcessSmallWithText);
    readonly OneOnOneMessageType regular = new OneOnOneMessageType("regular", true, ProcessRegular);
    readonly OneOnOneMessageType tournament = new OneOnOneMessageType("tournament", true, ProcessChampionships);
    readonly OneOnOneMessageType gift = new OneOnOneMessageType("gift", true, ProcessGift);
    readonly OneOnOneMessageType eventReward = new OneOnOneMessageType("seasonalEventRewards", true, ProcessEventReward);
    readonly OneOnOneMessageType purchase = new OneOnOneMessageType("purchase", true, ProcessPurchase);
    readonly OneOnOneMessageType clubBuff = new OneOnOneMessageType("club_gift_received", true, ProcessClubBuff);
    readonly OneOnOneMessageType dailyRankingReward = new OneOnOneMessageType("rank", true, ProcessRankingReward);
    readonly OneOnOneMessageType advertisement = new OneOnOneMessageType("advertisement", true, ProcessAdvertisement);
    readonly OneOnOneMessageType clubBonus = new OneOnOneMessageType("club_bonus", true, ProcessClubBonus);
    readonly OneOnOneMessageType competition = new OneOnOneMessageType("competition", true, processCompetition);
    readonly OneOnOneMessageType promopackReceived = new OneOnOneMessageType("promopack", true, ProcessPromopack);
    readonly OneOnOneMessageType randomItem = new OneOnOneMessageType("random_item", supported: true, processMessage: ProcessRandomItem);
    readonly OneOnOneMessageType trainingFinished = new OneOnOneMessageType("training_finished", true, ProcessTrainingFinished);
    readonly OneOnOneMessageType generalReward = new OneOnOneMessageType("general_rewards", true, ProcessGeneralRewards);
    readonly OneOnOneMessageType giveaway = new OneOnOneMessageType("giftlink", true, ProcessGiveaway);
    readonly OneOnOneMessageType blackjackLose = new OneOnOneMessageType("blackjack_room_lose_message", true, ProcessBlackjackRoomLose);
    readonly OneOnOneMessageType blackjackFinish = new OneOnOneMessageType("blackjack_room_finished_message", true, ProcessBlackjackRoomFinished);
    readonly OneOnOneMessageType finishDuel = new OneOnOneMessageType("duel_finished", true, ProcessDuelFinished);

    /// <summary>
    /// Raw payloads held while blocked, replayed in arrival order by ProcessWaitingMessages.
    /// </summary>
    readonly List<JS.Data> WaitingMessages = new List<JS.Data>();

    public OneOnOneMessageSystem()
    { }

    /// <summary>
    /// The stage is cleared before the async lookups start. The own profile is fetched first, then
    /// the opponent's by portal ID, and the window opens only after both arrive.
    /// </summary>
    static void ProcessDuelFinished(JS.Data obj)
    {
        @_.GetSystem<RoomSystem>().ClearStage();

        var msg = JS.Serialization.Deserialize<DuelOneOnOneResult>(obj);

        var ls = @_.GetSystem<LoginSystem>();

        ls.getMyProfile().then(me =>
        {
            ls.GetProfile(msg.opponent.avatar.portalId).then(other =>
            {
                msg.me.avatar.social = me;
                // GetProfile yields a collection, and its first element is taken as the opponent's
                // profile.
                msg.opponent.avatar.social = other.First();
                @_.WindowsManager.OpenWindow<DuelResult>().Init(msg);
            });
        });
    }

    /// <summary>
    /// Unlike the duel handler, the stage is cleared inside the callback, after the eliminated
    /// window has opened.
    /// </summary>
    static void ProcessBlackjackRoomLose(JS.Data obj)
    {
        var msg = JS.Serialization.Deserialize<BlackjackMessageDTO>(obj);

        @_.GetSystem<LoginSystem>().getMyProfile().then((s) =>
            {
                msg.entry.social = s;
                @_.WindowsManager.OpenWindow<BlackjackElminated>().Init(msg);
                @_.GetSystem<RoomSystem>().ClearStage();
            }
        );
    }

    static void ProcessBlackjackRoomFinished(JS.Data obj)
    {
        @_.GetSystem<RoomSystem>().ClearStage();

        var msg = JS.Serialization.Deserialize<BlackjackResultMessageDTO>(obj);

        // Ranked and eliminated players are looked up together in one GetProfiles call.
        var portalIds = msg.entries.list.Select(e => e.portalId).ToList();
        portalIds.AddRange(msg.entries.eliminated.Select(e => e.portalId));

        @_.GetSystem<LoginSystem>().GetProfiles(portalIds).then(list =>
        {
            foreach (var player in msg.entries.list)
                player.social = list.First(s => s.portalId == player.portalId);

            foreach (var player in msg.entries.eliminated)
                player.social = list.First(s => s.portalId == player.portalId);

            @_.GetSystem<LoginSystem>().getMyProfile().then(me =>
            {
                msg.entry.social = me;
                @_.WindowsManager.OpenWindow<BlackjackResult>().Init(msg);
            });
        });
    }

    static void ProcessGiveaway(JS.Data obj)
    {
        @_.WindowsManager.OpenWindow<GiveawayWindow>().Init(obj["message"].AsString(), JS.Serialization.Deserialize<RewardDTO>(obj.ReadProperty("reward")));
    }

    static void ProcessGeneralRewards(JS.Data obj)
    {

        // The reward comes from the "reward" property and the header from a fixed localization
        // key, so only the topic and reward vary per message.
        var rewards = JS.Serialization.Deserialize<EventRewardDTO>(obj.ReadProperty("reward"));
        var header = @_.GetSystem<LockitSystem>().GetLockit("str.fls.donate.event.rewards.popup.header");
        // Every double-quote character is removed from the topic's string form before it is shown.
        var message = obj.ReadProperty("topic").ToString().Replace("\"", string.Empty);
        @_.WindowsManager.OpenWindow<DonateEventRewardPopUp>().Init(header, message, rewards);
    }

    static void ProcessTrainingFinished(JS.Data obj)
    {
        var message = JS.Serialization.Deserialize<NewKnowledgeLevelDTO>(obj);
        @_.WindowsManager.OpenWindow<NewKnowledgeLevelWindow>().Init(message);
    }

    static void ProcessRandomItem(JS.Data obj)
    {
        var data = JS.Serialization.Deserialize<RandomItemMessageDTO>(obj);
        
        @_.WindowsManager.OpenWindow<RibbonBasicPopupWindow>().Init(data);
    }

    static void ProcessPromopack(JS.Data obj)
    {
        var offer = JS.Serialization.Deserialize<OfferDTO>(obj);

        @_.WindowsManager.OpenWindow<PromotionHub>().Init(offer);
    }

    static void ProcessRankingReward(JS.Data obj)
    {
        var dto = JS.Serialization.Deserialize<RankingRewardDTO>(obj);

        @_.WindowsManager.OpenWindow<RankingResultPopup>().Init(dto);
    }

    static void ProcessAdvertisement(JS.Data obj)
    {
        AdvertisementMessageDTO dto = JS.Serialization.Deserialize<AdvertisementMessageDTO>(obj);

        // The payments-redesign flag picks between two result windows that both take only the
        // reward.
        if (@_.Model.IsPaymentsRedesignOn)
            @_.WindowsManager.OpenWindow<AdRewardsResultNew>().Init(dto.reward);
        else
            @_.WindowsManager.OpenWindow<AdRewardsResult>().Init(dto.reward);
    }

    static void ProcessClubBuff(JS.Data obj)
    {
        // The "{sender}" placeholder in the message is replaced with the display name of the first
        // profile returned for the sender ID.
        @_.GetSystem<LoginSystem>().GetProfile(obj["sender"].AsString()).then(
            (profiles) =>
            {
                var window = @_.WindowsManager.OpenWindow<MessageWindow>();
                window.Init(obj["message"].AsString().Replace("{sender}", profiles[0].displayName), obj["topic"].AsString());
            }
        );
    }

    #region Message System Functionality
    internal bool IsUnlocked()
    {
        // True only when no Block is outstanding.
        return 0 == this.IsBlocked;
    }

    /// <summary>
    /// The typed msg array is not read; each element of the raw json array is handled or queued. A
    /// null json handles nothing.
    /// </summary>
    [SubscribeTo(typeof(OneOnOneMessageDTO[]))]
    public void OnOneOnOneMessage(BRARIMEX.MessageType mt, OneOnOneMessageDTO[] msg, JS.Array json = null, object data = null)
    {
        if (json != null)
        {
            foreach (var message in json.array)
            {
                // The block is checked per message: a popup that blocks holds the rest of the
                // batch until it closes.
                if (IsBlocked > 0)
                {
                    // store
                    WaitingMessages.Add(message.data);
                }
                else
                {
                    // process
                    ProcessMessage(message.data);
                }
            }
        }
    }

    /// <summary>
    /// Linear search of the shared list. It returns null for an unregistered type, which
    /// ProcessMessage reports.
    /// </summary>
    OneOnOneMessageType GetByType(string type)
    {
        return Messages.Find((x) => x.Type == type);
    }

    /// <summary>
    /// Calls nest: two Blocks keep messages queued until two Unlocks have both run.
    /// </summary>
    public void Block()
    {
        IsBlocked++;
    }

    public void Unlock()
    {
        // The decrement runs in a coroutine after a delay, so messages stay queued for about three
        // seconds after this call.
        @_.AsyncCall(UnlockAsync());
    }

    IEnumerator UnlockAsync(float delay = 3)
    {
        yield return new WaitForSeconds(delay);
        // An extra Unlock is logged and ignored, so the counter never goes negative. Example: two
        // Blocks set 2, the first Unlock brings it to 1 and flushes nothing, and the second brings
        // it to 0 and replays the queue.
        if (IsBlocked <= 0)
            Debug.LogWarning("[OneOnOneMessageSystem] Is already unlocked, and we're unlocking it.");
        else
            IsBlocked--;

        if (IsBlocked <= 0)
            ProcessWaitingMessages();
    }

    void ProcessWaitingMessages()
    {
        // Every queued message is handled before the list is cleared, and the block count is not
        // rechecked between messages.
        foreach (var message in WaitingMessages)
        {
            ProcessMessage(message);
        }
        WaitingMessages.Clear();
    }

    void ProcessMessage(JS.Data msg)
    {
        // A message whose type is unregistered or has no handler is logged and dropped rather than
        // queued.
        var type = GetByType(msg["type"].AsString());
            if (type != null && type.ProcessMessage != null) 
            {
                type.ProcessMessage(msg);
            }
            else
            {
                Debug.LogWarning(String.Format("unknown OneOnOne msg type: {0}", msg["type"].AsString()));
            }
    }
    #endregion

    static void processCompetition(JS.Data obj)
    {
        // Shares EventFinishedWindow with seasonal rewards; the context object selects
        // club-competition behaviour.
        @_.WindowsManager.OpenWindow<EventFinishedWindow>().init(obj, new EventFinishedClubCompetitionContext());
    }

    static void ProcessPurchase(JS.Data obj)
    {
        string purchaseType = obj["purchase"].AsString();
        // Only these three purchase types are handled; any other value returns without changing
        // state.
        if (purchaseType != "goldpack" && purchaseType != "gempack" && purchaseType != "subscription")
            return;

        @_.Model.GoldpackPromotion.active = false;


        // Goldpack and gempack purchases show a lottery window, chosen by the redesign flag, and
        // then offer the rating window. Subscriptions skip both, but all three end the promotion
        // above and reinitialize payments below.
        if (purchaseType != "subscription")
        {
            Debug.LogWarning("Typ GoldpackLottery to: " + purchaseType);
            if (@_.Model.IsPaymentsRedesignOn)
                @_.WindowsManager.OpenWindow<GoldpackLotteryNew>().Init(BRARIMEX.EnumHelper.toEnum<GoldpackType>(purchaseType, true), obj["amount"].AsInt32(), obj["bonus"].AsBool());
            else
                @_.WindowsManager.OpenWindow<GoldpackLottery>().Init(BRARIMEX.EnumHelper.toEnum<GoldpackType>(purchaseType, true), obj["amount"].AsInt32(), obj["bonus"].AsBool());

            @_.GetSystem<RatingSystem>().tryOpenWindow(new Goldpack());
        }
        @_.GetSystem<PaymentsSystem>().ReInitialize(null);
        // The shop is unblocked only after the payments system has been reinitialized.
        @_.GetSystem<PaymentsSystem>().blockShop = false;
    }

    static void ProcessClubBonus(JS.Data obj)
    {
        if (@_.Model.IsPaymentsRedesignOn)
            @_.WindowsManager.OpenWindow<ClubBonusWindowNew>().init(obj);
        else
            @_.WindowsManager.OpenWindow<ClubBonusWindow>().init(obj);
    }

    static void ProcessGift(JS.Data msg)
    {
        // The numeric itemId indexes the shop's item table directly. The whole message is also
        // deserialized as the gift details for the item context.
        @_.WindowsManager.OpenWindow<ShopItemInfo>().Init(@_.InitialData.shop.Items[(int)msg["itemId"]], new ItemContextGiftReceive(JS.Serialization.Deserialize<GiftReceivedDTO>(msg)));

    }

    static void ProcessRegular(JS.Data data)
    {
        @_.WindowsManager.OpenWindow<MessageWindow>().Init(
            data["message"].AsString(),
            data["topic"].AsString());
    }

    static void ProcessSmallWithText(JS.Data data)
    {
        MessageSmallWindow msgSmallWindow = @_.WindowsManager.OpenWindow<MessageSmallWindow>();
        msgSmallWindow.Init(data["text"].AsString());
    }

    static void ProcessEventReward(JS.Data data)
    {
        @_.WindowsManager.OpenWindow<EventFinishedWindow>().init(data, new EventFinishedSeasonalRewardContext());
    }

    static void ProcessChampionships(JS.Data data)
    {
        // An "end" action closes the event: the backpack is marked dirty, the results open, and
        // the rating window is offered with the final place. Any other action shows a go-to
        // message whose target is parsed from the message's type string.
        if (data["action"].AsString() == "end")
        {
            @_.Model.BackpackModel.IsDirty = true;

            ((ChampionshipSystem)@_.MessageDispatcher.getSystem(typeof(ChampionshipSystem))).openChampionshipFinished(data);
            @_.GetSystem<RatingSystem>().tryOpenWindow(new Tournament(data["place"].AsInt32()));
        }
        else
        {
            var window = @_.WindowsManager.OpenWindow<MessageGoTo>();
            window.FillWithData(data["topic"].AsString(), data["message"].AsString(), MessageGoToTarget.FromString(data["type"].AsString()));
        }
    }
    #endregion Main OneOnOneMessage System
}

#region message types
/// <summary>
/// Pairs a message type string with its handler. Constructing one registers it in
/// OneOnOneMessageSystem.Messages as a side effect, so every instance created joins the lookup
/// list.
/// </summary>
public class OneOnOneMessageType
{
    public String Type;
    public bool Supported;
    public Action<JS.Data> ProcessMessage;

    public OneOnOneMessageType(string type, bool supported, Action<JS.Data> processMessage = null)
    {
        Type = type;
        Supported = supported;
        ProcessMessage = processMessage;

        OneOnOneMessageSystem.Messages.Add(this);
    }
}
#endregion

#region Message Entities
/// <summary>
/// Payload for "random_item" messages, deserialized from the whole message object and passed as is
/// to the ribbon popup.
/// </summary>
public class RandomItemMessageDTO : OneOnOneMessageDTO
{
    public int item_id;
    public int amount;

    public RandomItemMessageDTO()
    { }
}
#endregion

public class RankingResultPopup : WindowComponent
{
    RankingRewardDTO rankingReward;

    internal void Init(RankingRewardDTO dto)
    {
        this.rankingReward = dto;
        // The current texts are read as templates before being overwritten, so their placeholders
        // are present only the first time Init fills a given window.
        var rewardPrestigeTextString = GetElementByName<UnityEngine.UI.Text>("rewardPrestigeText").text;
        var descString = GetElementByName<UnityEngine.UI.Text>("desc").text;
        GetElementByName<UnityEngine.UI.Text>("rewardPrestigeText").text = rewardPrestigeTextString.Replace("{value}", dto.points.ToString());
        // In the description {rank} takes the bucket string and {value} the place; in the prestige
        // text {value} is the points.
        GetElementByName<UnityEngine.UI.Text>("desc").text = descString.Replace("{rank}", dto.bucketStr).Replace("{value}", dto.place.ToString());
        GetElementByName<UnityEngine.UI.Text>("textTitle").text = dto.topic;
        // A badge adds one slot ahead of the items, so 3 items with a badge give 4 slots.
        GetElementByName<SlotsWheel>("swipe").PopulateScroll<RewardInfoSlot>(fillSlot, rankingReward.badge == null ? dto.items.Length : dto.items.Length + 1);
    }

    internal void fillSlot(int index, WindowElement slot)
    {
        var rewardInfoSlot = slot as RewardInfoSlot;
        if (rankingReward.badge == null)
        {
            var reward = rankingReward.items[index];
            rewardInfoSlot.FillWithData(reward.itemId, new ItemContextInfo(), true, reward.amount);
        }
        else
        {
            // With a badge, slot 0 is the badge and slot i shows items[i - 1]; with 3 items, slot
            // 3 shows items[2].
            if (index > 0)
            {
                var reward = rankingReward.items[index - 1];
                rewardInfoSlot.FillWithData(reward.itemId, new ItemContextInfo(), true, reward.amount);
            }
            else
            {
                rewardInfoSlot.FillWithData(rankingReward.badge.ImageLoader, 1);
            }
        }
    }

    public void onShareClick()
    {
    }
}
