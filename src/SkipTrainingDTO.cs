/// <summary>
/// Skip option for a training: a currency string, an amount and a time.
/// </summary>
public class SkipTrainingDTO
{
  public string currency;
  public int value;
  public int time;
}
