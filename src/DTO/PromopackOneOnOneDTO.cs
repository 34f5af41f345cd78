/// <summary>
/// One-on-one message about a bought promopack: its image and what it gave.
/// </summary>
public class PromopackOneOnOneDTO
{
	public string image;
	public RewardDTO reward;
}
