using System;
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
    /// A profile that comes with any reply (its "player" field, or the answer to
    /// GET_PLAYER_INFO) replaces the one from the initial data; a higher level than the replaced
    /// one is a level-up.
    /// </summary>
    [SubscribeTo(typeof(ProfileDTO))]
    public void onPlayerProfile(MessageType mt, ProfileDTO msg, JS.Data json, object data)
    {
        if (msg == null || _.InitialData == null)
        {
            return;
        }
        bool levelUp = _.InitialData.profile != null && msg.level > _.InitialData.profile.level;
        _.InitialData.profile = msg;
        if (OnProfileChanged != null)
        {
            OnProfileChanged();
        }
        if (levelUp && onLevelUpEvent != null)
        {
            onLevelUpEvent(new LevelInfoDTO());
        }
    }

    public void UseItem(ShopItemDTO item, bool fromStorage)
    {
        throw new NotImplementedException();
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

    /// <summary>Stores the magic fish chosen in ChooseMagicFishSlot (by shop item id).</summary>
    public void setMagicParameter(int id)
    {
        throw new NotImplementedException();
    }

    /// <summary>Updates the fishing mode after a magic fish was chosen (ChooseMagicFishWindow).</summary>
    public void updateFishingMode()
    {
        throw new NotImplementedException();
    }
}
