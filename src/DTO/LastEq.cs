/// <summary>
/// The profile fields that hold the last used item of each equipment slot.
/// </summary>
public enum LastEq
{
	lastRod,
	lastLine,
	lastHook,
	lastReel,
	lastBait,
	lastLure
}
