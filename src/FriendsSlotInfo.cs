/*
 * Holds the window type, avatar data and reward for one friends slot.
 */
using System;

public class FriendsSlotInfo
{
    public Type windowType;
    public AvatarInfo avatarInfo;
    public RewardDTO reward;
    
    public FriendsSlotInfo(Type type, AvatarInfo avatarInfo, RewardDTO reward)
    {
        windowType = type;
        this.avatarInfo = avatarInfo;
        this.reward = reward;
    }
}
