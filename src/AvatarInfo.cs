/// <summary>
/// Plain data holder for what an avatar widget shows. The DTO constructor takes photo, level and
/// the fb flag from the social part, and sets myAvatar when the avatar's portalId equals the
/// logged-in portalId from LoginSystem. pointsEarned defaults to -1, which AvatarWindow.Init reads
/// as hiding the points panel, and fileNamePrefix stays empty on the DTO path.
/// </summary>
public class AvatarInfo
{
    public string photoUrl;
    public int level;
    public string country;
    public string portalId;
    public int pointsEarned;
    public bool myAvatar;
    public bool fbAvatar;
    public string fileNamePrefix;

    public AvatarInfo(string photoUrl, int level, string country, string portalId, int pointsEarned = -1, bool myAvatar = false,
            bool fbAvatar = false, string fileNamePrefix = "")
    {
        this.photoUrl = photoUrl;
        this.level = level;
        this.country = country;
        this.portalId = portalId;
        this.pointsEarned = pointsEarned;
        this.myAvatar = myAvatar;
        this.fbAvatar = fbAvatar;
        this.fileNamePrefix = fileNamePrefix;
    }

    public AvatarInfo (PlayerAvatarDTO av) :
        this(
            av.social.getPhotoURL(),
            av.social.level,
            av.countryCode,
            av.portalId,
            av.pointsEarned,
            av.portalId == _.GetSystem<LoginSystem>().portalId,
            av.social.isFbUser
        ) { }
}
