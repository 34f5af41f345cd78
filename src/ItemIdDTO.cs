/// <summary>
/// Wraps one shop item id, resolved later through the shop model.
/// </summary>
public class ItemIdDTO
{
	public int id;
}
