/// <summary>
/// The treasure box (chest): whether there is one, and the seconds until it can be claimed.
/// </summary>
public class TreasureBoxDTO
{
	public bool available;
	private UnscaledTimer _available_in;
	/// <summary>Seconds left: sent as seconds from now, then counts down (below 0 once over).</summary>
	public int available_in
	{
		get { return _available_in.time; }
		set { _available_in = new UnscaledTimer(value); }
	}
}
