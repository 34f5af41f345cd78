/// <summary>
/// Duel states in their order; a duel before ENDED is still running.
/// </summary>
public class DuelStatusDTO
{
	public enum Status
	{
		WAITING,
		STARTED,
		ENDED
	}
}
