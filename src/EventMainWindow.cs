using System;
using _;
using UnityEngine;


public class EventMainWindow : WindowComponent
{
    static readonly Type QUEST_WND = typeof(EventQuestsWindow);
    static readonly Type PROGRESS_WND = typeof(EventProgressWindow);
    static readonly Type PROMOTION_WND = typeof(EventPromotionWindow);
    static readonly Type RANKING_WND = typeof(EventRankingWindow);

    private TabsPanel tabsPanel;

    private Type[] pages = new Type[] { QUEST_WND, PROGRESS_WND, PROMOTION_WND, RANKING_WND };
    private readonly string[] titles = new string[] { "fls.quests.icon","fls.popup.rank.yourScore" , "fls.promotion","rankBaloon" };

    public void fillWithData()
    {
        tabsPanel = new TabsPanel();
         tabsPanel.numberOfTabs= titles.Length;
        getText("textTitle").text = getLockit(Model.seasonalEvents.general.name);
        tabsPanel.OnCurrentPageChanged += onPageChange;
        onPageChange();
    }

    public void onLeftTab()
    {
        tabsPanel.currentPage--;
    }

    public void onRightTab()
    {
        tabsPanel.currentPage++;
    }

    private void onPageChange()
    {
        removeElementsChildren("pageContent");
        getText("textPages").text = getLockit( titles[tabsPanel.currentPage]);
        Type page = pages[tabsPanel.currentPage];
        WindowComponent _context = _WindowsManager.addSubWindow(getElementByName("pageContent"), page);
        if (QUEST_WND == page)
        {
            var _component = _context.GetComponent<EventQuestsWindow>();
            _component.fillWithData(Model.seasonalEvents);
        }
        else if (PROGRESS_WND == page)
        {
            var _component = _context.GetComponent<EventProgressWindow>();
            _component.init(Model.seasonalEvents.rewards.points);
        }
        else if ( PROMOTION_WND == page)
        {
            var _component = _context.GetComponent<EventPromotionWindow>();
            _component.fill();
        }
        else if (RANKING_WND == page)
        {
            var _component = _context.GetComponent<EventRankingWindow>();
            _component.fill();
        }
    }
}
