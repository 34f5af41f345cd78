/// <summary>
/// A club application with an issued number and a type string.
/// </summary>
public class ClubApplicationDTO
{		
    public int issued;
    public string type;
}   
