/// <summary>
/// Daily bonus state: whether it is active and which day it is on.
/// </summary>
public class DailyBonusDTO
{

  public bool active;

  public int day;
}
