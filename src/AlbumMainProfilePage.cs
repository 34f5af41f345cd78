/*
 * Fills the album main page: points, place and a better-than percentage worded for the viewer's
 * own album or for another player's, the rare fish in a wheel when any exist, and an info button
 * that opens a message window. openRanking hands off to AlbumSystem.
 */
using UnityEngine.UI;

public class AlbumMainProfilePage : WindowElement
{
    public void fillWithData(AlbumMainPageDTO albumDTO, bool IsMy)
    {
        GetElementByName<Text>("textPoints").text = GetLockit("str.points") + ": " + albumDTO.points;
        GetElementByName<Text>("textPlace").text = GetLockit("str.fls.album.label.place") + ": " + albumDTO.place;

       

        if (IsMy) {
            // The percentage is spliced into the localised text by replacing {percent}, so a value
            // of 42 puts 42 where the placeholder stood.
            GetElementByName<Text>("textBetterThan").text = GetLockit("str.fls.album.label.current.better_than").Replace("{percent}", "" + albumDTO.percentage);
            GetElementByName<Text>("textYourLegends").text = GetLockit("str.fls.album.label.current.legendary.header");
        } else {
            GetElementByName<Text>("textBetterThan").text = GetLockit("str.fls.album.label.other.better_than").Replace("{percent}", "" + albumDTO.percentage);
            GetElementByName<Text>("textYourLegends").text = GetLockit("str.fls.album.label.other.legendary.header");
            GetElementByName<Text>("swipeFish").enabled = false;
        }

        // An empty rares array leaves the wheel unpopulated; otherwise one FishInfoSlot is built
        // per rare fish.
        if (albumDTO.rares.Length > 0)
        {
            GetElementByName<Text>("swipeFish").enabled = false;
            var wheel = GetElementByName<SlotsWheel>("swipeFish");

            wheel.PopulateScroll<FishInfoSlot>((index, slot) => {
                slot.GetComponent<FishInfoSlot>().Init(albumDTO.rares[index]);
            }, albumDTO.rares.Length);
        }

        GetElementByName<InjectPrefab>("buttonInfo").GetComponentFromInstance<SmallButton>()
            .Init(ButtonIcon.Info, () => {
                _.WindowsManager.OpenWindow<MessageWindow>().Init(
                    GetLockit("fls.albumInfo.message"), 
                    GetLockit("fls.albumInfo.title"));
            });

    }

    public void openRanking()
    {
        _.GetSystem<AlbumSystem>().OpenRanking();
    }
}
