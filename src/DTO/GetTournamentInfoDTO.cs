/// <summary>
/// The tournament's entrants, best first, and whether the player takes part.
/// </summary>
public class GetTournamentInfoDTO
{
	public PersonInTournamentDTO[] people;
	public bool participating;
}
