/// <summary>
/// Player avatar data for a friend, plus a flag saying the friend is occupied.
/// </summary>
public class FriendDTO : PlayerAvatarDTO
{

  public bool occupied;
}
