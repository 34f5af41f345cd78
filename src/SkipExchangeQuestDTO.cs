/// <summary>
/// Reply to a skip or exchange request, with the quest's updated state.
/// </summary>
public class SkipExchangeQuestDTO
{
	public bool success;

	public QuestDTO quest;
}
