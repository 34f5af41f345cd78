/// <summary>
/// Declares no fields, so only its type tells anything apart.
/// </summary>
public class NewComponentsDTO
{
}
