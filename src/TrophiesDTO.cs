/// <summary>
/// Trophy list with its limit and the cost of more.
/// </summary>
public class TrophiesDTO
{
    public int limit;
    public TrophyDTO[] trophies;
    public NextTrophiesCostDTO next;
}
