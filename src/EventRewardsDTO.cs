/// <summary>
/// Event reward lists, one by points and one by place.
/// </summary>
public class EventRewardsDTO
{
	public EventRewardDTO[] points;
	public EventRewardDTO[] place;
}
