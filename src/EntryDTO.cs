/// <summary>
/// The price to join an event: an amount and its currency.
/// </summary>
public class EntryDTO
{
    public int value;

    public string currency;
}
