using System;

public class HasCurrenciesDTO
{
	public int silver;
		
	public int gold;
		
	public int gems;
	
	/// <summary>
	/// Returns the first positive currency in the order silver, gold, gems, or null when all are
	/// zero.
	/// </summary>
	public Pair<Currency,Int32> getCurrency() {
		
		if (silver > 0) {
			return new Pair<Currency,Int32>(Currency.Silver, silver);
		} else if ( gold > 0) {
			return new Pair<Currency,Int32>(Currency.Gold, gold);
		} else if ( gems > 0) {
			return new Pair<Currency,Int32>(Currency.Gems, gems);
		}
		return null;
	}

}
