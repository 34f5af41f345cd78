/// <summary>
/// Album summary: points earned as text, place, fish, and percent.
/// </summary>
public class FishAlbumDTO
{
    public string pointsEarned;
    public int plave;
    public FishDTO[] fish;
    public double percent;
}
