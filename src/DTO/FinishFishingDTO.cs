/// <summary>
/// Reply to finishFishing: the caught fish, or null; lastFishing describes a failed attempt.
/// </summary>
public class FinishFishingDTO
{
	public CaughtFishDTO caughtFish;
	public CaughtFishDTO lastFishing;
}
