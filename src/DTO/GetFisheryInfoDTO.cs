/// <summary>
/// Declares no members; an instance stands for its type alone.
/// </summary>
public class GetFisheryInfoDTO
{
}
