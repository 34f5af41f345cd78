/// <summary>
/// In-game points a quest gives.
/// </summary>
public class IngamePointsDTO
{
	public int club_rank;
}
