/// <summary>
/// Training set definition: its number, token count, skills and duration.
/// </summary>
public class TrainingSetDTO
{
  public int number;
  public int tokens;
  public SkillDTO[] skills;
  public int duration;
}
