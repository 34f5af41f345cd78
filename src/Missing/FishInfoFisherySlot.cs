using System;

/// <summary>
/// A fishery tile shown in an event quest task (EventQuestsTaskSlot). Declared from its caller; not written yet.
/// </summary>
public class FishInfoFisherySlot : WindowElement, IScroll<FisheryDTO>
{
	public void Init(FisheryDTO fishery, object[] args = null, Action callback = null)
	{
		throw new NotImplementedException();
	}
}
