/// <summary>
/// Per-fish statistics: points earned against a limit, weight, legendary flag, id and stars.
/// </summary>
public class FishStatDTO
{
  public int pointsLimit;
  public int pointsEarned;
  public int weight;
  public bool isLegendary;
  public int id;
  public int stars;
}
