/// <summary>
/// Exchange price plus whether the quest was exchanged.
/// </summary>
public class SkipDTO : HasCurrenciesDTO
{
	public bool skipped;
}
