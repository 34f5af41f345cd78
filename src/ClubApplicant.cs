/// <summary>
/// Pairs a player's avatar with that player's club application.
/// </summary>
public class ClubApplicant
{		
    public PlayerAvatarDTO avatar;
    public ClubApplicationDTO application;
}
