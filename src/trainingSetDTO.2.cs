/// <summary>
/// Has the same fields as trainingCurrentDTO, plus an integer duration.
/// </summary>
public class trainingSetDTO
{
    public int        number;
    public int        tokens;
    public SkillDTO[] skills;
    public int        duration;
}
