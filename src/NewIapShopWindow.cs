using System;

/// <summary>
/// The gold packs shop window (PaymentsSystem, payments redesign). Declared from its caller; not written yet.
/// </summary>
public class NewIapShopWindow : WindowComponent
{
	public void Init()
	{
		throw new NotImplementedException();
	}
}
