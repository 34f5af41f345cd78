using System;

/// <summary>
/// The fish-got-away window offering a paid retry (FishingSystem.onFinishFishing: lastFishing and
/// the retry price in banknotes). Declared from its caller; not written yet.
/// </summary>
public class OutcomeFailedWindow : WindowComponent
{
	public void Fill(CaughtFishDTO lastFishing, int tryAgainBanknotes)
	{
		throw new NotImplementedException();
	}
}
