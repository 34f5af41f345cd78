/*
 * Data shapes for the talents reply: every talent path with its talents and per-level costs, the
 * player's own talent levels, and the reset option.
 */
using System;

public class MineTalentLevelDTO
{
	/// <summary>
	/// Id of the talent eg. 1111
	/// </summary>
	public int talentId;
	/// <summary>
	/// Level of the talent eg. 2
	/// </summary>
	public int level;
      
}
public class TalentsDTO
{
    public TalentPathDTO[] all;
    public MineTalentLevelDTO[] mine;
    public TalentResetDTO reset;
}

public class TalentPathDTO
{
    public int groupId;
    public String name;
    public String description;
    public TalentDTO[] talents;
    /// <summary>
    /// Parsed by ToTalentPathStatus, which accepts only completed, available, selected or disabled
    /// and throws on anything else.
    /// </summary>
    public string status;

}
public class TalentDTO
{
    public int talentId;
    public String name;
    public String description;
    public String img;
    public TalentLevelDTO[] levels;

}

public class TalentLevelDTO
{
    public int nr;
    public String name;
    public String description;
    public int cost;
}

public class TalentResetDTO
{
    public bool disabled;
    public int gold;
}
