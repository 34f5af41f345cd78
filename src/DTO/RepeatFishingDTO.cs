/// <summary>
/// Reply to repeatFishing(Free): the new minigame parameters.
/// </summary>
public class RepeatFishingDTO : FishingParams
{
}
