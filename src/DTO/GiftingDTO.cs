/// <summary>
/// The items one may give to another player (GET_AVAILABLE_GIFTS).
/// </summary>
public class GiftingDTO
{
	public int[] items;
}
