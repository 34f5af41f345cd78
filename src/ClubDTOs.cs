/// <summary>
/// Club summary as listed, with the member count and limit held in MembersDTO.
/// </summary>
public class ClubFrontDTO 
{
    public int id;
    public string name;
    public int symbol;
    public string description;

	public string type;
	public MembersDTO members;
	public int level;
	public int prestige;
	public int season;
}

public class MembersDTO
{
	public int count;
	public int limit;
}
