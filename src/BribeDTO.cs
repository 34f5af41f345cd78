/// <summary>
/// Skip price plus whether the quest was skipped.
/// </summary>
public class BribeDTO : HasCurrenciesDTO
{
	public bool bribed;
}
