/// <summary>
/// Blackjack event data: room templates, scores and a resource currency parsed from its id.
/// </summary>
public class EventBlackjackDTO : EventInHubDTO
{
	public RoomTemplate[] templates;

	public EventBlackjackScores scores;

	public Currency _resources;

	public string resources
	{
		set
		{
			this._resources = Currency.FromId(value);
		}
	}
}
