/// <summary>
/// Message data for one blackjack event: id, name and the player's entry.
/// </summary>
public class BlackjackMessageDTO
{
	public string event_id;

	public string name;

	public PlayerBlackjackEntry entry;
}
