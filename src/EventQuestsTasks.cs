using UnityEngine;
using _;

public class EventQuestsTasks : WindowComponent
{
    public void fill(EventMainQuestDTO fullQuest)
    {
        bool locked = fullQuest.status == EventMainQuestDTO.STATUS_LOCKED;

        getElementByName("panelClosed").SetActive(locked);

        if (locked)
        {
            getText("textClosed").text = getLockit("fls.event.quests.available.from").Replace("{date}", fullQuest.availableFrom);
        }
        else
        {
            GetComponent<ScrollBehaviour>().populateScroll<EventQuestsTaskSlot, EventSubquestReferenceDTO>(fullQuest.subquests, new object[] { fullQuest });
        }
    }
        
}
