/// <summary>
/// Reply to startFishing: typeId 6 starts the minigame, 8 shows message.
/// </summary>
public class StartFishingDTO : FishingParams
{
	public int serialNumber;
	public int typeId;
	public string message;
}
