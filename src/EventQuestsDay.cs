/*
 * One day button in the quests strip. fill stores the button's index and shows the panel that
 * matches the quest status. selectDay lights panelCurrent and raises onSelect with the index, so
 * the owning window can switch tabs and clear the other days.
 */
using System;
using static _;

public class EventQuestsDay : WindowComponent
{
    public int index;
    public event Action<int> onSelect;

    public void fill(EventMainQuestDTO fullQuest, int index)
    {
        this.index = index;

        // Every status panel starts hidden so that only one is shown. A status matching none of
        // the four constants leaves all of them hidden.
        GetElementByName("panelActive").SetActive(false);
        GetElementByName("panelFailed").SetActive(false);
        GetElementByName("panelCompleted").SetActive(false);
        GetElementByName("panelLocked").SetActive(false);
        GetElementByName("textDate").SetActive(false);

        switch (fullQuest.status)
        {
            case EventMainQuestDTO.STATUS_ACTUAL:
                {
                    GetElementByName("panelActive").SetActive(true);
                    GetElementByName("textDate").SetActive(true);
                    // panelInActive is hidden only for the actual quest; no other branch touches
                    // it.
                    GetElementByName("panelInActive").SetActive(false);
                    GetText("textDate").text = fullQuest.label;
                }break;
            case EventMainQuestDTO.STATUS_FAILED:
                {
                    GetElementByName("panelFailed").SetActive(true);
                }break;
            case EventMainQuestDTO.STATUS_LOCKED:
                {
                    GetElementByName("panelLocked").SetActive(true);
                }break;
            case EventMainQuestDTO.STATUS_COMPLETED:
                {
                    GetElementByName("panelCompleted").SetActive(true);
                }break;
        }

        // A freshly filled day always starts unselected; selection comes only through selectDay.
        unselectDay();
    }

    public void selectDay()
    {
        GetElementByName("panelCurrent").SetActive(true);
        onSelect(index);
    }

    public void unselectDay()
    {
        GetElementByName("panelCurrent").SetActive(false);
    }
}
