/// <summary>
/// Game settings sent with the initial data.
/// </summary>
public class InitSettingsDTO
{
	public AdsDTO ads;
	public bool isChampionship;
	public int playerSuggestionTime;
	public string gameId;
	public float mobile_blackjack_room_tick_time;
}
