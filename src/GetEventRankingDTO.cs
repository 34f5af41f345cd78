/// <summary>
/// Event ranking reply: listed people, an info block and prize rewards.
/// </summary>
public class GetEventRankingDTO
{
	public EventPersonDTO[] people;
	public EventRankingInfoDTO info;
	public RewardDTO[] rewards;
}
