/// <summary>
/// Carries one flag saying whether an item is in the backpack.
/// </summary>
public class IsInBackpackDTO
{
    public bool isInBackpack;
}
