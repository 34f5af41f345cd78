/// <summary>
/// Extends EventInHubDTO with promoted shop item keys and ranking data for the ranking window.
/// </summary>
public class EventShortMainDTO : EventInHubDTO
{
	public int[] recommended;
	public RankDTO rank;
}
