/// <summary>
/// Reply to an acknowledge request.
/// </summary>
public class AcknowledgeQuestDTO
{
	public bool status;
}
