/// <summary>
/// List of club symbols, each with an id and a url.
/// </summary>
public class ClubSymbolsDTO
{
	public ClubSymbolDTO[] symbols;
}
