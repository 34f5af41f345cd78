/// <summary>
/// Carries a currency name with an integer value and time.
/// </summary>
public class skipDTO
{
    public string currency;
    public int    value;
    public int    time;
}
