/// <summary>
/// Reply to the player-vote call: a success flag plus the player's updated currencies.
/// </summary>
public class RatingDTO {
	public bool status;
	public CurrenciesDTO player;
}
