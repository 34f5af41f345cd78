/// <summary>
/// Current training set: its number, token count and list of skills.
/// </summary>
public class TrainingCurrentDTO
{
  public int number;
  public int tokens;
  public SkillDTO[] skills;
}
