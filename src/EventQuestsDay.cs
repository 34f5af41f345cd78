using System;
using _;

public class EventQuestsDay : WindowComponent
{
    public int index;
    public event Action<int> onSelect;

    public void fill(EventMainQuestDTO fullQuest, int index)
    {
        this.index = index;

        getElementByName("panelActive").SetActive(false);
        getElementByName("panelFailed").SetActive(false);
        getElementByName("panelCompleted").SetActive(false);
        getElementByName("panelLocked").SetActive(false);
        getElementByName("textDate").SetActive(false);

        switch (fullQuest.status)
        {
            case EventMainQuestDTO.STATUS_ACTUAL:
                {
                    getElementByName("panelActive").SetActive(true);
                    getElementByName("textDate").SetActive(true);
                    getElementByName("panelInActive").SetActive(false);
                    getText("textDate").text = fullQuest.label;
                }break;
            case EventMainQuestDTO.STATUS_FAILED:
                {
                    getElementByName("panelFailed").SetActive(true);
                }break;
            case EventMainQuestDTO.STATUS_LOCKED:
                {
                    getElementByName("panelLocked").SetActive(true);
                }break;
            case EventMainQuestDTO.STATUS_COMPLETED:
                {
                    getElementByName("panelCompleted").SetActive(true);
                }break;
        }

        unselectDay();
    }

    public void selectDay()
    {
        getElementByName("panelCurrent").SetActive(true);
        onSelect(index);
    }

    public void unselectDay()
    {
        getElementByName("panelCurrent").SetActive(false);
    }
}
