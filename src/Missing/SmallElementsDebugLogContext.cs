using System;

/// <summary>
/// MessageSmallElements context for one debug log entry (DebugItem.onClick); the window shows
/// msg.message and msg.trace. Declared from its callers; not written yet.
/// </summary>
public class SmallElementsDebugLogContext : SmallElementsContext
{
	public readonly DebugMessage msg;

	public SmallElementsDebugLogContext(DebugMessage msg)
	{
		throw new NotImplementedException();
	}
}
