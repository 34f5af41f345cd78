/*
 * Quest tab of the event window. It builds one EventQuestsDay button per main quest in swipe and
 * shows the chosen quest's tasks in panelTasks. A TabsPanel holds the chosen index, and its
 * OnCurrentPageChanged handler, setCurrentQuest, rebuilds the tasks panel. Day clicks arrive
 * through each button's onSelect in onDayBtnClick.
 */
using System;
using System.Collections.Generic;
using static _;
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

        // Falls back to the first quest when no id equals me.actualQuest. With duplicate ids, the
        // last match wins.
        int autoSelectIndex = 0;
        daysBtns = new List<EventQuestsDay>();

        for (int i = 0; i < fullQuests.Length; i++)
        {
            EventMainQuestDTO quest = fullQuests[i];
            EventQuestsDay daySlot = GetElementByName("swipe").AddSubWindow<EventQuestsDay>();
            daySlot.fill(quest, i);
            daySlot.onSelect += onDayBtnClick;
            daysBtns.Add(daySlot);

            if (quest.id == currentDayID)
            {
                autoSelectIndex = i;
            }
        }

        // At least one main quest is needed, since daysBtns[autoSelectIndex] is read. selectDay
        // raises onSelect, so onDayBtnClick also runs here: it sets the page again and clears the
        // other days.
        tabsPanel.currentPage = autoSelectIndex;
        daysBtns[autoSelectIndex].selectDay();
    }

    private void onDayBtnClick(int day)
    {
        tabsPanel.currentPage = day;

        // The clicked day already lit itself in selectDay, so only the other days are cleared.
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
        WindowsManager.OpenWindow<MessageWallOfTextLeft>().init(
            GetLockit("fls.seasonalEvent.InfoHeader"),
            GetLockit("fls.seasonalEvent.InfoMessage")
                .Replace("{startDate}", eventDTO.general.startDate)
                .Replace("{endDate}", eventDTO.general.endDate)
                .Replace("{maxPoints}", eventDTO.general.maxPoints.ToString())
                .Replace("<br>","\n"));
    }

    private void Awake()
    {
        onClose = OnClosing;
    }

    private void OnClosing()
    {
        tabsPanel.OnCurrentPageChanged -= setCurrentQuest;
    }

    private void setCurrentQuest()
    {
        GetElementByName("panelTasks").RemoveChildren();
        var q = GetElementByName("panelTasks").AddSubWindow<EventQuestsTasks>();
        q.fill(eventDTO.mainQuests[tabsPanel.currentPage]);
    }

}
