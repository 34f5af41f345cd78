using System;

/// <summary>
/// The gold packs shop window (PaymentsSystem, old design). Declared from its caller; not written yet.
/// </summary>
public class IapShopWindow : WindowComponent
{
	public void Init()
	{
		throw new NotImplementedException();
	}
}
