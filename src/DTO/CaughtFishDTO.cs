/// <summary>
/// A caught fish with its weight and the records it set.
/// </summary>
public class CaughtFishDTO
{
	public int fishId;
	public int fishWeight;
	public string name;
	public string big_img_url;
	public bool isFishTypePlayerRecord;
	public bool isFishTypeWorldRecord;
	public bool isFishWeightPlayerRecord;
}
