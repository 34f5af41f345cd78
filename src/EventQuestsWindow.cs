using System;
using System.Collections.Generic;
using _;
using UnityEngine;

public class EventQuestsWindow : WindowComponent
{
    private SeasonalEventDTO eventDTO;
    private EventMainQuestDTO[] fullQuests;
    private TabsPanel tabsPanel;
    private List<EventQuestsDay> daysBtns;

    public void fillWithData(SeasonalEventDTO dto)
    {
        eventDTO = dto;
        fullQuests = dto.mainQuests;
        string currentDayID = dto.me.actualQuest;

        tabsPanel = new TabsPanel();
        tabsPanel.numberOfTabs = fullQuests.Length;
        tabsPanel.OnCurrentPageChanged += setCurrentQuest;

        int autoSelectIndex = 0;
        daysBtns = new List<EventQuestsDay>();

        for (int i = 0; i < fullQuests.Length; i++)
        {
            EventMainQuestDTO quest = fullQuests[i];
            EventQuestsDay daySlot = _WindowsManager.addSubWindow<EventQuestsDay>(getElementByName("swipe"));
            daySlot.fill(quest, i);
            daySlot.onSelect += onDayBtnClick;
            daysBtns.Add(daySlot);

            if (quest.id == currentDayID)
            {
                autoSelectIndex = i;
            }
        }

        tabsPanel.currentPage = autoSelectIndex;
        daysBtns[autoSelectIndex].selectDay();
    }

    private void onDayBtnClick(int day)
    {
        tabsPanel.currentPage = day;

        foreach (EventQuestsDay btn in daysBtns)
        {
            if (btn.index != day)
            {
                btn.unselectDay();
            }
        }
    }

    public void onInfoClick()
    {
        _WindowsManager.OpenWindow<MessageWallOfTextLeft>().init(
            getLockit("fls.seasonalEvent.InfoHeader"),
            getLockit("fls.seasonalEvent.InfoMessage")
                .Replace("{startDate}", eventDTO.general.startDate)
                .Replace("{endDate}", eventDTO.general.endDate)
                .Replace("{maxPoints}", eventDTO.general.maxPoints.ToString())
                .Replace("<br>","\n"));
    }

    public override void onClose()
    {
        tabsPanel.OnCurrentPageChanged -= setCurrentQuest;
    }

    private void setCurrentQuest()
    {
        removeElementsChildren("panelTasks");
        var q = _WindowsManager.addSubWindow<EventQuestsTasks>(getElementByName("panelTasks"));
        q.fill(eventDTO.mainQuests[tabsPanel.currentPage]);
    }

}
