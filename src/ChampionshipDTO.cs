/*
 * Data shapes for championship messages. The status picks which layout ChampionshipMain builds,
 * and each person's name and avatar stay empty strings until social profiles fill them.
 */
using UnityEngine;

public class InfoChampionshipDTO
{
	public PersonInChampionshipDTO me;
	public int end;
    public RewardDTO[] rewards;
    public int toEnd;
    public int toStart;
    public string rbName;
	public FishDTO[] fishes;
}

public class ChampionshipDTO
{
	public PersonInChampionshipDTO[] people;
	public InfoChampionshipDTO info;
	public string message;
	public int status;

    public bool active { get { return info.toEnd <= 0; } }
}

public class PersonInChampionshipDTO : PlayerAvatarDTO
{
    public string avatarUrl = string.Empty;
	public string displayName = string.Empty;
	public string score;
    public string scoreNumber;
    public string weight;
	public string place;
	public string biggestCaught;
}
