/// <summary>
/// Fishery details with recommended ids, its fish, points progress and earned-versus-limit totals;
/// FisheryInfoPoints holds the current and total values.
/// </summary>
public class FisheryInfoDTO
{
  public FisheryDTO fishery;

  public int[] recomended;

  public FishDTO[] fish;

  public FisheryInfoPoints points;

  public int pointsEarned;

  public int pointsLimit;
}

public class FisheryInfoPoints
{
  public int current;
  public int total;
}
