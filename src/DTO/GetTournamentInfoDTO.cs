public class GetTournamentInfoDTO
{
}
