/// <summary>
/// A facepalm raised on the client when the player lacks a currency.
/// </summary>
public class TooPoorFacepalmDTO : FacepalmDTO
{
	public readonly Currency Currency;

	public TooPoorFacepalmDTO(Currency currency)
	{
		Currency = currency;
	}
}
