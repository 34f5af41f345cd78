/// <summary>
/// Full subquest record: texts, category, type, status, visited flag and tasks.
/// </summary>
public class EventSubquestDTO
{
	public int id;
	public string name;
	public string description;
	public string category;
	public string type;
	public string status;
	public bool visited;
	public TaskDTO[] tasks;
}
