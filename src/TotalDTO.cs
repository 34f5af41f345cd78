/// <summary>
/// Totals of tokens and knowledge, used inside the exchange data.
/// </summary>
public class TotalDTO
{
  public int tokens;
  public int knowledge;
}
