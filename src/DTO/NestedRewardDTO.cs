/// <summary>
/// The rewards of one ranking place.
/// </summary>
public class NestedRewardDTO
{
	public RewardDTO[] rewards;
}
