/// <summary>
/// The player's own club id, member type string, and buff points with a requested duration.
/// </summary>
public class ClubPersonalDTO
{
	public int id;
	public ClubPersonalMemberDTO member;		
	public ClubPersonalBuffDTO buff;	
}

public class ClubPersonalMemberDTO
{
	public string type;
}

public class ClubPersonalBuffDTO
{
	public int points;
	public ClubPersonalBuffRequestDTO request;
}

public class ClubPersonalBuffRequestDTO
{
	public int duration;
}
