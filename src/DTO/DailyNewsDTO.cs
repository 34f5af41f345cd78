/// <summary>
/// Declares no fields, so an instance carries only its type.
/// </summary>
public class DailyNewsDTO
{
}
