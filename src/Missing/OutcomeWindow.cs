using System;

/// <summary>
/// The caught-fish window after fishing (FishingSystem); TrophySlot tells it a trophy was added.
/// Declared from its callers; not written yet.
/// </summary>
public class OutcomeWindow : WindowComponent
{
	public void fill(CaughtFishDTO fish)
	{
		throw new NotImplementedException();
	}

	public void OnAddedTrophy()
	{
		throw new NotImplementedException();
	}
}
