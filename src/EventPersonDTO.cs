/// <summary>
/// One ranking row: avatar data plus a numeric place and points.
/// </summary>
public class EventPersonDTO : PlayerAvatarDTO
{
	public int place;
	public int points;
}
