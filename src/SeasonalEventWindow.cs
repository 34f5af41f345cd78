/*
 * Seasonal event splash popup. init shows the first splash's image and title. The go button calls
 * onBackClick and then opens the main events window. The toggle, cached in Awake, saves
 * disableSeasonalEventSplash.
 */
using UnityEngine;
using static _;
using UnityEngine.UI;
using BRARIMEX;

public class SeasonalEventWindow : WindowComponent
{
    private Toggle toggle;

    public void Awake()
    {
        toggle = GetElementByName<Toggle>("dontShowAgain");
    }

    public void init()
    {
        _.TextureManager.SetTexture(GetElementByName<Image>("bg"), Model.Splashes[0].image);
        GetText("title").text= Model.Splashes[0].title;

    }

    public void onGoClick()
    {
        onBackClick();
        GetSystem<EventsSystem>().OpenMainEventsWnd();
    }

    public void onToggle()
    {
        LocalSettings.SaveBool("disableSeasonalEventSplash", toggle.isOn);
    }
}
