/// <summary>
/// A subquest id with its point value and completion flag.
/// </summary>
public class EventSubquestReferenceDTO
{
	public int id;
	public int points;
	public bool complete;
}
