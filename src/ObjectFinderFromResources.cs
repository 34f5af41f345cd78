/// <summary>
/// Only aliased in ChartboostSDK/ContextUtil.cs (using R = ObjectFinderFromResources;); no member is used.
/// Not written yet.
/// </summary>
public static class ObjectFinderFromResources
{
}
