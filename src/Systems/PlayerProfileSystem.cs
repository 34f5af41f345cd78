using System;
using System.Linq;
using BRARIMEX;

/// <summary>
/// Keeps the player's profile up to date from the server's replies and tells the screens.
/// </summary>
public class PlayerProfileSystem : AGameSystem
{
    public delegate void ProfileChanged();
    public delegate void ChangedFishingMode();
    public delegate void LevelUp(LevelInfoDTO levelInfo);

    public static event ProfileChanged OnProfileChanged;
    public static event ChangedFishingMode onFishingModeChanged;
    public static event LevelUp onLevelUpEvent;

    public AvatarNew myAvatar;

    /// <summary>
    /// Whether the player changed his gear since fishing last started: the server learns the gear
    /// only with START_FISHING, so until then the profile of a reply keeps the gear he equipped.
    /// </summary>
    bool gearUnsent;

    private void Awake()
    {
        PreloaderSystem.OnGotInitialData += updateFishingMode;
    }

    private void OnDestroy()
    {
        PreloaderSystem.OnGotInitialData -= updateFishingMode;
    }

    /// <summary>
    /// A profile that comes with any reply (its "player" field, or the answer to
    /// GET_PLAYER_INFO) replaces the one from the initial data, with the gear that the player
    /// equipped if the server does not have it yet; a higher level than the replaced one is a
    /// level-up.
    /// </summary>
    [SubscribeTo(typeof(ProfileDTO))]
    public void onPlayerProfile(MessageType mt, ProfileDTO msg, JS.Data json, object data)
    {
        if (msg == null || _.InitialData == null)
        {
            return;
        }
        bool levelUp = _.InitialData.profile != null && msg.level > _.InitialData.profile.level;
        if (gearUnsent)
        {
            foreach (LastEq slot in Enum.GetValues(typeof(LastEq))) msg.setLastEq(slot, _.InitialData.profile.getLastEq(slot));
        }
        _.InitialData.profile = msg;
        updateFishingMode();
        if (OnProfileChanged != null)
        {
            OnProfileChanged();
        }
        if (levelUp && onLevelUpEvent != null)
        {
            onLevelUpEvent(new LevelInfoDTO());
        }
    }

    [SubscribeTo(typeof(StartFishingDTO))]
    public void onStartFishing(MessageType mt, StartFishingDTO msg, JS.Data json, object data)
    {
        gearUnsent = false;
    }

    /// <summary>
    /// Equipment goes into its slot: an item that the fishing mode does not allow switches to the
    /// first mode that allows it, and the equipment that mode does not allow is taken off. Boosts
    /// and nets are used on the fishery. Used from the backpack, the backpack's windows close.
    /// </summary>
    public void UseItem(ShopItemDTO item, bool fromStorage)
    {
        if (_.Model.ProfileModel.setLastEq(item))
        {
            gearUnsent = true;
            FishingMode mode = ProfileModel.currentFishingMode;
            if (mode == null || !_.Model.ShopModel.CanUseInFishingMode(item, mode))
            {
                ProfileModel.currentFishingMode = FishingMode.MODES_BY_PRIORITY.FirstOrDefault(m => _.Model.ShopModel.CanUseInFishingMode(item, m)) ?? mode;
                _.Model.ProfileModel.adaptEqs();
                if (onFishingModeChanged != null)
                {
                    onFishingModeChanged();
                }
            }
            if (OnProfileChanged != null)
            {
                OnProfileChanged();
            }
        }
        else
        {
            GetSystem<BuffsSystem>().useBuff(item);
        }
        if (fromStorage)
        {
            _.WindowsManager.CloseWindow<Backpack>();
            _.WindowsManager.CloseWindow<StorageSubCategories>();
            _.WindowsManager.CloseWindow<StorageMainCategories>();
        }
    }

    /// <summary>
    /// Tells the screens that the profile changed (its currencies, level or gear).
    /// </summary>
    public void refreshProfileData()
    {
        if (OnProfileChanged != null)
        {
            OnProfileChanged();
        }
    }

    /// <summary>
    /// Stores the magic fish chosen in ChooseMagicFishSlot (by its id); START_FISHING sends it.
    /// </summary>
    public void setMagicParameter(int id)
    {
        _.Model.Profile.lastParametersForMagicItems = id;
    }

    /// <summary>
    /// The fishing mode follows the equipment (the initial data's, each new profile's, or after a
    /// magic fish was chosen in ChooseMagicFishWindow); nothing equipped keeps the mode. The
    /// equipment that the mode does not allow is taken off.
    /// </summary>
    public void updateFishingMode()
    {
        ProfileModel.currentFishingMode = _.Model.ProfileModel.getFishinModeByEquipment() ?? ProfileModel.currentFishingMode;
        _.Model.ProfileModel.adaptEqs();
        if (onFishingModeChanged != null)
        {
            onFishingModeChanged();
        }
    }
}
