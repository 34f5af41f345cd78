/// <summary>
/// The shop promotion as the server tells it: whether one runs and its seconds to the end.
/// </summary>
public class CurrentPromotionDTO
{
	public bool active;
	public int toEnd;
}
