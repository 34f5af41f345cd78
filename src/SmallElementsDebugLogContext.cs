/// <summary>
/// MessageSmallElements context for one debug log entry (DebugItem.onClick); the window shows
/// msg.message and msg.trace.
/// </summary>
public class SmallElementsDebugLogContext : SmallElementsContext
{
	public readonly DebugMessage msg;

	public SmallElementsDebugLogContext(DebugMessage msg)
	{
		this.msg = msg;
	}
}
