/// <summary>
/// An empty type with no fields; it carries only its type.
/// </summary>
public class TutorialQuestDTO
{
}
