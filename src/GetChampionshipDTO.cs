/// <summary>
/// Championship reply: participants, an info block, a message and a numeric status.
/// </summary>
public class GetChampionshipDTO
{
	public PersonInChampionshipDTO[] people;
	public InfoChampionshipDTO info;
	public string message;

	public int status;
}
