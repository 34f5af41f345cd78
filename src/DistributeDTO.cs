 /// <summary>
 /// Club bonus distribution: one won entry plus the others, each an id and amount.
 /// </summary>
 public class DistributeDTO
{
  public ClubBonusWonDTO won;
  public ClubBonusWonDTO[] other;
}

public class ClubBonusWonDTO
{
  public int id;
  public int amount;
}
