/// <summary>
/// Holds integer unit and token counts, plus a nested totals record.
/// </summary>
public class exchangeDTO
{
    public int     unit;
    public int     tokens;
    public totalDTO total;
}
