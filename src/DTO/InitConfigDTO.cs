/// <summary>
/// Holds no fields; an instance carries nothing beyond its type.
/// </summary>
public class InitConfigDTO
{
}
