/// <summary>
/// Keeps the continent's fish list and fills the attached SlotsWheel with one FishInfoSlot per
/// fish, each initialised from the entry at its index.
/// </summary>
public class AlbumContinentPage : WindowElement
{
    public AlbumContinentFishDTO fishList;

    internal void fillWithData(AlbumContinentFishDTO continentFish, bool isMy = false)
    {
        fishList = continentFish;

        var wheel = GetComponent<SlotsWheel>();
        var profile = GetComponent<AlbumProfilePage>();

        wheel.PopulateScroll<FishInfoSlot>((index, slot) => {
            slot.GetComponent<FishInfoSlot>().Init(continentFish[index]);
        }, continentFish.Count);
    }
}
