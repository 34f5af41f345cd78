/// <summary>
/// Exchange data: a unit, a token count, and a total of tokens and knowledge.
/// </summary>
public class ExchangeDTO
{
  public int unit;
  public int tokens;
  public TotalDTO total;
}
