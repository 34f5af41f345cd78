/// <summary>
/// Static access to the texts for code that has no system or window at hand.
/// </summary>
public static class OftenUsedLockits
{
    public static string GetLockit(string key)
    {
        return _.GetSystem<LockitSystem>().GetLockit(key);
    }
}
