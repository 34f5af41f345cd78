/// <summary>
/// Reward with a type string and goal and points counts.
/// </summary>
public class EventRewardDTO : RewardDTO
{
	public string type;

	public int goal;

	public int points;
}
