/// <summary>
/// A player as rankings and lists show him; social is filled later from the portal profile.
/// </summary>
public class PlayerAvatarDTO
{
	public string portalId;
	public string level;
	public string countryCode;
	public int elo;
	public int pointsEarned;
	public ClubInfoDTO clubInfo;
	public EventRewardDTO reward;
	public SocialPlayerProfile social;
}
