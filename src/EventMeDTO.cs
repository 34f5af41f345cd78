/// <summary>
/// The player's own event entry: points, current main quest id and place as a string.
/// </summary>
public class EventMeDTO : PlayerAvatarDTO
{
    public int points;
    public string actualQuest;
    public string place;
}
