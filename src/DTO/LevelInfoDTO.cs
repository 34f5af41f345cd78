/// <summary>
/// An empty type whose instances carry no data but their type.
/// </summary>
public class LevelInfoDTO
{
}
