/// <summary>
/// A player's blackjack entry: elo, forfeit flag, fish entries and the score and weight result.
/// </summary>
public class PlayerBlackjackEntry : PlayerAvatarDTO
{
	public class BlackjackResult
	{
		public int score;

		public int weight;
	}

	public int elo;

	public bool forfeit;

	public LaconicFishDTO[] entries;

	public PlayerBlackjackEntry.BlackjackResult result;
}
