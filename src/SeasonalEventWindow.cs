using UnityEngine;
using _;
using UnityEngine.UI;
using Fish.Utils;

public class SeasonalEventWindow : WindowComponent
{
    private Toggle toggle;

    public void Awake()
    {
        toggle = GetElementByName<Toggle>("dontShowAgain");
    }

    public void init()
    {
        textureManager.SetTexture(GetElementByName<Image>("bg"), Model.Splashes[0].image);
        getText("title").text= Model.Splashes[0].title;

    }

    public void onGoClick()
    {
        onBackClick();
        GetSystem<EventsSystem>().openMainEventsWnd();
    }

    public void onToggle()
    {
        LocalSettings.SaveBool("disableSeasonalEventSplash", toggle.isOn);
    }
}
