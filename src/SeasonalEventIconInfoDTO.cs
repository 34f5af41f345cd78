/// <summary>
/// Event id and name, with URLs for its icon and stamp images.
/// </summary>
public class SeasonalEventIconInfoDTO
{
	public int id;
	public string name;
	public string iconURL;
	public string iconStampURL;
}
