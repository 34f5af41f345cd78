/// <summary>
/// Plain data for duel point progress and for bucket ids with occupied flags.
/// </summary>
public class DuelsProfileInfo
{
	public class Points
    {
        public int current;
        public int limit;
    }
    public Points points;
    public bool ready;
    public int duration;
}

public class DuelBucketIdDTO
{
    public int id;
    public bool occupied;
}
