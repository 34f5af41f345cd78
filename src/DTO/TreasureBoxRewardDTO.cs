/// <summary>
/// What the chest gives: the basic reward, and the premium reward for a fee.
/// </summary>
public class TreasureBoxRewardDTO
{
	public class FeeDTO
	{
		public string resource;
		public int amount;
	}

	public RewardDTO basic_reward;
	public RewardDTO premium_reward;
	public FeeDTO premium_fee;
}
