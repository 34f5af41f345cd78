/*
 * Task panel for one main quest. A locked quest shows panelClosed with availableFrom placed into
 * {date}. Any other quest lists its subquest references, and each slot also receives the full
 * quest.
 */
using UnityEngine;
using static _;

public class EventQuestsTasks : WindowComponent
{
    public void fill(EventMainQuestDTO fullQuest)
    {
        bool locked = fullQuest.status == EventMainQuestDTO.STATUS_LOCKED;

        GetElementByName("panelClosed").SetActive(locked);

        if (locked)
        {
            GetText("textClosed").text = GetLockit("fls.event.quests.available.from").Replace("{date}", fullQuest.availableFrom);
        }
        else
        {
            GetComponent<ScrollBehaviour>().PopulateScroll<EventQuestsTaskSlot, EventSubquestReferenceDTO>(fullQuest.subquests, new object[] { fullQuest });
        }
    }
        
}
