/// <summary>
/// Data shapes for ranking replies: a biggest-fish list, and a level ranking with its players,
/// rewards and level buckets, both built on PlayerAvatarDTO entries.
/// </summary>
public class FishRankDTO
{
	public BestFishDTO[] biggest;
}

public class BestFishDTO : PlayerAvatarDTO
{
	public ShopItemDTO bestFish;
	public int weight;
	public int fisheryId;
}


public class LevelRankDTO
{
	public string name;
	public FishDTO rankFish;
	public int minLvl;
	public LevelRankPlayerDTO[] players;
	public RewardDTO[] rewards;
	public BucketDescDTO[] buckets;
}

public class LevelRankPlayerDTO : PlayerAvatarDTO
{
	public int fisheryId;
	public int weight;
	public int place;
	public int points;
}
