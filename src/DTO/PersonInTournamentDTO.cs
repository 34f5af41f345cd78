/// <summary>
/// A player in a tournament ranking with his place, points and best weight.
/// </summary>
public class PersonInTournamentDTO
{
	public string id;
	public string name;
	public string avatar;
	public int level;
	public string countryCode;
	public ClubInfoDTO clubInfo;
	public int place;
	public int points;
	public string weight;

	public string getId()
	{
		return id;
	}

	public string getName()
	{
		return name ?? string.Empty;
	}

	public string getPhotoURL()
	{
		return avatar ?? string.Empty;
	}
}
