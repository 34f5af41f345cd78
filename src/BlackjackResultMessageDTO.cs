/// <summary>
/// Result message for a blackjack event: the reward, the local entry, and the ranked and eliminated
/// players, whose arrays default to empty.
/// </summary>
public class BlackjackResultMessageDTO
{
	public class SpecialEntries
	{
		public PlayerBlackjackEntry[] list = new PlayerBlackjackEntry[0];

		public PlayerBlackjackEntry[] eliminated = new PlayerBlackjackEntry[0];
	}

	public string event_id;

	public string name;

	public EventRewardDTO reward;

	public PlayerBlackjackEntry entry;

	public BlackjackResultMessageDTO.SpecialEntries entries;
}
