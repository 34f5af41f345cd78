/// <summary>
/// Showable that pairs one Currency with an amount: name and description are read from the
/// currency's localized texts, the setters only log errors, and the constructor caches the
/// currency's sprite, so a DuelPoints amount caches null.
/// </summary>
public class CurrencyAmount : Showable {

	public readonly Currency Currency;

	public CurrencyAmount(Currency c, long amount) {
		Currency = c;
		_LoaderCache.Sprite = c.GetSprite();
		this.amount = amount;
	}

	override public string name {
		get {
			return Currency.Name;
		}

		set {
			UnityEngine.Debug.LogError("You shouldn't set name of currency.");
		}
	}

	override public string img_url {
		set {
			UnityEngine.Debug.LogError("You shouldn't set imgurl of currency.");
		}
	}

	override public string description {
		get {
			return Currency.Desc;
		}

		set {
			UnityEngine.Debug.LogError("You shouldn't set currencies description.");
		}
	}

	override public string ToString() {
		return amount + " " + Currency;
	}
}
