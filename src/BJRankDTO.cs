/// <summary>
/// Rank data for the blackjack event, adding a background string that the rank window loads as a
/// texture.
/// </summary>
public class BJRankDTO : RankDTO
{
	public string background;
}
