/// <summary>
/// Score value with a currency parsed from its id by the currency setter.
/// </summary>
public class EventBlackjackScores
{
	public int value;

	public Currency _currency;

	public string currency
	{
		set
		{
			this._currency = Currency.FromId(value);
		}
	}
}
