/// <summary>
/// The player's ranking row, the max value for the reward info, and a badge.
/// </summary>
public class EventRankingInfoDTO
{
	public EventPersonDTO me;
	public int max;
	public BadgeDTO badge;
}
