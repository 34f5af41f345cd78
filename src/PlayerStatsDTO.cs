/// <summary>
/// Player stats reply: profile, badges, trophies, talents and album fisheries.
/// </summary>
public class PlayerStatsDTO
{
    public ProfileDTO player;
    public BadgeDTO[] badges;
    public TrophiesDTO trophies;
    public TalentsDTO talents;
    public AlbumFisheryDTO[] album;
}
