/// <summary>
/// An empty type: no fields, so it carries only its type.
/// </summary>
public class FishInfoDTO
{
}
