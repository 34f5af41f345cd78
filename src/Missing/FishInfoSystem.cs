using System;

/// <summary>
/// Opens the info window of a fish by id (DuelResult, EventAlbumMainConnector, AlbumFishSlot).
/// Declared from its callers; not written yet.
/// </summary>
public class FishInfoSystem : AGameSystem
{
	public void ShowFishInfo(int fishId)
	{
		throw new NotImplementedException();
	}

	/// <summary>The lower-case spelling AlbumFishSlot uses.</summary>
	public void showFishInfo(int fishId)
	{
		throw new NotImplementedException();
	}
}
