/// <summary>
/// Skill description with type, name, description, image and value, all as strings.
/// </summary>
public class SkillDTO
{
  public string type;
  public string name;
  public string description;
  public string image;
  public string value;
}
