/*
 * Hosts the four tabbed pages of the seasonal event: quests, score progress, promotion and
 * ranking. One page at a time is placed into pageContent. fillWithData must run first, because it
 * creates tabsPanel and shows the first page by calling onPageChange directly. The left and right
 * handlers only move currentPage. onPageChange, which is subscribed to OnCurrentPageChanged,
 * rebuilds the content and fills each page from Model.seasonalEvents.
 */
using System;
using static _;
using UnityEngine;


public class EventMainWindow : WindowComponent
{
    static readonly Type QUEST_WND = typeof(EventQuestsWindow);
    static readonly Type PROGRESS_WND = typeof(EventProgressWindow);
    static readonly Type PROMOTION_WND = typeof(EventPromotionWindow);
    static readonly Type RANKING_WND = typeof(EventRankingWindow);

    private TabsPanel tabsPanel;

    /// <summary>
    /// pages and titles are parallel arrays: page i is shown under lockit title i, and the tab
    /// count comes from titles.Length. Both arrays must keep the same order and length.
    /// </summary>
    private Type[] pages = new Type[] { QUEST_WND, PROGRESS_WND, PROMOTION_WND, RANKING_WND };
    private readonly string[] titles = new string[] { "fls.quests.icon","fls.popup.rank.yourScore" , "fls.promotion","rankBaloon" };

    public void fillWithData()
    {
        tabsPanel = new TabsPanel();
         tabsPanel.numberOfTabs= titles.Length;
        GetText("textTitle").text = GetLockit(Model.seasonalEvents.general.name);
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
        // Clearing pageContent first leaves only the new page's sub-window inside it.
        GetElementByName("pageContent").RemoveChildren();
        GetText("textPages").text = GetLockit( titles[tabsPanel.currentPage]);
        Type page = pages[tabsPanel.currentPage];
        WindowComponent _context = (WindowComponent)GetElementByName("pageContent").AddSubWindow(page);
        // Types are compared by identity to pick the branch. For example, the progress page gets
        // the points reward list, the player's own points and the localized event name.
        if (QUEST_WND == page)
        {
            var _component = _context.GetComponent<EventQuestsWindow>();
            _component.fillWithData(Model.seasonalEvents);
        }
        else if (PROGRESS_WND == page)
        {
            var _component = _context.GetComponent<EventProgressWindow>();
            _component.Init(Model.seasonalEvents.rewards.points, Model.seasonalEvents.me.points, GetLockit(Model.seasonalEvents.general.name));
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
