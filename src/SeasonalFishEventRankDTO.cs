/// <summary>
/// Rank data for a seasonal fish event, adding a list of rewards.
/// </summary>
public class SeasonalFishEventRankDTO : RankDTO
{
	public RewardDTO[] rewards;
}
