/// <summary>
/// A rank that also carries rewards.
/// </summary>
public class AlbumFishEventRankDTO : RankDTO {

	public RewardDTO[] rewards;

}
