/// <summary>
/// A promotion pack sold in the store; duration counts down once a second while it is the
/// model's current pack.
/// </summary>
public class PromopackDTO : IAP
{
	public string image;
	public int duration;

	public override string StoreId
	{
		get { return Id; }
	}

	public override string ProductType
	{
		get { return BRARIMEX.ProductType.Promopack.BackendType; }
	}

	public void Timer_onEachSecond()
	{
		if (duration > 0)
		{
			duration--;
		}
	}
}
