/// <summary>
/// Promotion data; each old price setter adds its amount to Currencies instead of storing a field.
/// </summary>
public class PromotionDataDTO {
	public int discount;

	public Currencies Currencies = new Currencies();

	/// <summary>
	/// Setters only, so a deserializer fills Currencies; there is no getter to read these back.
	/// </summary>
	public int oldGold { set { Currencies.Add(Currency.Gold, value); } }
	public int oldSilver { set { Currencies.Add(Currency.Silver, value); } }
	public int oldGems { set { Currencies.Add(Currency.Gems, value); } }
}
