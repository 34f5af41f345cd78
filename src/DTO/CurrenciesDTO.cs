/// <summary>
/// Plain currency amounts as the server sends them.
/// </summary>
public class CurrenciesDTO
{
	public int gold;
	public int silver;
	public int gems;
}
