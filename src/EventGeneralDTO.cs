/// <summary>
/// Plain event data: name, description, ranking flag, maximum points and dates.
/// </summary>
public class EventGeneralDTO
{
	public int id;
	public string name;
	public string description;
	public bool isRanking;
	public int maxPoints;
	public string startDate;
	public string endDate;
}
