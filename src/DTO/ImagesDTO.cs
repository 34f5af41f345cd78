/// <summary>
/// Image urls of the currencies.
/// </summary>
public class ImagesDTO
{
	public string gold;
	public string silver;
	public string gems;
	public string chip;
	public string exp;
	public string talent;
	public string club_buff;
	public string club_rank;
	public string tournament_rank;
	public string knowledge;
}
