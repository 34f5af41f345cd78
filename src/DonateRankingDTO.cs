/// <summary>
/// Ranking reply for a donation event, using RankDTO's shape unchanged.
/// </summary>
public class DonateRankingDTO : RankDTO
{
}
