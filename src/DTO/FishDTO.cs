/// <summary>
/// A fish with the player's album progress for it; weight comes as text.
/// </summary>
public class FishDTO
{
	public int id;
	public bool isLegendary;
	public int pointsEarned;
	public int pointsLimit;
	public int stars;
	public string weight;
	public TrainingDTO training;
}
