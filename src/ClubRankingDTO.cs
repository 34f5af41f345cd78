/// <summary>
/// Club ranking: clubs with place and score, own club, time left, rewards.
/// </summary>
public class RankingClubInfoDTO : ClubInfoDTO
{
	public int place;
	public int score;
}

public class ClubRankingDTO
{
	public RankingClubInfoDTO[] clubs;
	public RankingClubInfoDTO mineClub;
	public int timeLeft;
    public NestedRewardDTO[] rewards;
}
