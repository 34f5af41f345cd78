/*
 * Maps a buff type to the fixed id string used for it in the backpack. Food and net ids also
 * depend on the current fishing mode, and any type not matched gets null.
 */
using System;

public static class BuffTypeExtension
{
    public static string GetIdForBackpack(this BuffType type)
    {
        if(type == BuffType.quickcatch)
        {
            return "mc1sc7";
        }

        if(type == BuffType.clubStrength)
        {
            return "mc7sc1";
        }

        if (type == BuffType.licence)
        {
            return "mc1sc6";
        }

        if (type == BuffType.strength || type == BuffType.xp || type == BuffType.sonar)
        {
            return "mc5sc1";
        }

		// Food and net have one id per mode: NORMAL, SPINNING, and a last pair shared by every
		// other mode.
		if(ProfileModel.currentFishingMode.Equals(FishingMode.NORMAL))
		{
			if (type == BuffType.food)
				return "mc1sc5";
			if (type == BuffType.net)
				return "mc1sc8";
		}
		else if(ProfileModel.currentFishingMode.Equals(FishingMode.SPINNING))
		{
			if (type == BuffType.food)
				return "mc2sc5";
			if (type == BuffType.net)
				return "mc2sc7";
		}
        else
        {
            if (type == BuffType.food)
                return "mc3sc5";
            if (type == BuffType.net)
                return "mc3sc7";
        }

        return null;
    }
}
