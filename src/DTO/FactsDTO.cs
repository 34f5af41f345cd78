/// <summary>
/// Facts shown while searching for an opponent, per room type.
/// </summary>
public class FactsDTO
{
	public class FactDTO
	{
		public string text;
	}

	public FactDTO[] blackjack = new FactDTO[0];
	public FactDTO[] duel = new FactDTO[0];
}
