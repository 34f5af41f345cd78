using System;

/// <summary>
/// Shows a fish image and weight (ChooseMainAccountSlotController). Declared from its caller; not written yet.
/// </summary>
public class JustShowFish : WindowElement
{
	public void Init(string imagePath, int weight)
	{
		throw new NotImplementedException();
	}
}
