/// <summary>
/// The "too poor" facepalm when the player lacks a currency (FishingSystem): the window to get more
/// of it, as AddTrophiesSlotsMsg opens it.
/// </summary>
public class FacepalmSystem : AGameSystem
{
	public void onFacepalm(TooPoorFacepalmDTO facepalm)
	{
		_.WindowsManager.OpenWindow<BuyMoreCurrencyWindow>().fillWithData(facepalm.Currency);
	}
}
