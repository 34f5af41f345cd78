/// <summary>
/// Plain data holder with one public integer id and no logic.
/// </summary>
public class FisheryIdDTO
{
    public int id;
}
