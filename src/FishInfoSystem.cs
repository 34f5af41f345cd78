/// <summary>
/// Opens the info window of a fish by id (FishInfoSlot, ShowMeAFish, DuelResult,
/// EventAlbumMainConnector, AlbumFishSlot).
/// </summary>
public class FishInfoSystem : AGameSystem
{
	public void ShowFishInfo(int fishId)
	{
		_.WindowsManager.OpenWindow<FishInfoWindow>(false).init(fishId);
	}

	/// <summary>The lower-case spelling AlbumFishSlot uses.</summary>
	public void showFishInfo(int fishId)
	{
		ShowFishInfo(fishId);
	}
}
