/// <summary>
/// Holds a training number, a token count and an array of skill records.
/// </summary>
public class trainingCurrentDTO
{
    public int         number;
    public int         tokens;
    public SkillDTO[]  skills;
}
