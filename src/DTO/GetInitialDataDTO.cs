/// <summary>
/// Initial data in the old message set (FishMessageType).
/// </summary>
public class GetInitialDataDTO
{
	public ProfileDTO profile;
}
