/// <summary>
/// Club id, name and symbol; the symbol carries its own id and a url.
/// </summary>
public class ClubInfoDTO
{
	public int id;
	public string name;
	public ClubSymbolDTO symbol;
}

public class ClubSymbolDTO
{
	public int id;
	public string url;
}
