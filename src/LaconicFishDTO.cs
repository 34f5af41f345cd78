/// <summary>
/// Minimal fish record: just an integer id and a fractional weight.
/// </summary>
public class LaconicFishDTO
{
  public int id;
  public double weight;
}
