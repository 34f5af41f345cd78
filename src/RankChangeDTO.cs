/// <summary>
/// Level-changed flag, the new level and a level-rank promotion flag.
/// </summary>
public class RankChangeDTO
{
	public bool levelChanged;
	public int level;
	public bool levelRankPromotion;
}
