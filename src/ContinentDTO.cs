/// <summary>
/// Plain data record pairing a continent's string id and display name with the ids of its
/// fisheries.
/// </summary>
public class ContinentDTO
{
    public string id_str;
    public string name;
    public FisheryIdDTO[] fisheries;
}
