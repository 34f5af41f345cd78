/// <summary>
/// The treasure box (chest): whether there is one, and the seconds until it can be claimed.
/// </summary>
public class TreasureBoxDTO
{
	public bool available;
	private float _available_inEnd;
	/// <summary>Seconds left: sent as seconds from now, then counts down (below 0 once over).</summary>
	public int available_in
	{
		get { return (int)System.Math.Ceiling(_available_inEnd - UnityEngine.Time.unscaledTime); }
		set { _available_inEnd = UnityEngine.Time.unscaledTime + value; }
	}
}
