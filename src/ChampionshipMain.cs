/*
 * Main championship window with paged tabs. fillWithData picks the layout from status: 0 shows
 * only the message, and 1 shows the current info and ranking. 2 opens on a previous-ranking page
 * with the arrows and sliding turned off. 3 puts a countdown page before the previous ranking.
 * Each page change rebuilds the content. In modes 2 and 3, pages after the first show the previous
 * championship, which is fetched from the server once and then reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Future;

public class ChampionshipMain : WindowComponent
{
    public GameObject slide;
    TabsPanel tabsPanel;
    TimerComponent timerComponent;
    bool showingPrevChampionship;
    bool prevChampionshipAlreadyGot;
    ChampionshipDTO championshipInfo;
    ChampionshipDTO prevChampionshipInfo;

    /// <summary>
    /// These three lists run in parallel and are indexed by tabsPanel.currentPage: page id, title
    /// key and subpage type.
    /// </summary>
    List<string> pagesId = new List<string>(new string[] {"championshipInfo", "championshipRanking"});
    List<string> pagesTitleId = new List<string>(new string[] {"rank", "rankBaloon"});
    List<Type> pagesTypes = new List<Type>(new Type[] {typeof(ChampionshipInfo), typeof(ChampionshipRanking)});

    public void fillWithData(ChampionshipDTO _championshipInfo)
    {
        championshipInfo = _championshipInfo;
        int _status = championshipInfo.status; 
        tabsPanel = new TabsPanel();
        // Pages stay hidden unless a status below enables them, so status 0 and any unknown status
        // keep them hidden.
        GetElementByName("panelPages").SetActive(false);

        switch(_status)
        {
            case 0:
                GetElementByName<UnityEngine.UI.Text>("textMessage").text = championshipInfo.message;
            break; 
            case 2:
                tabsPanel.numberOfTabs = pagesId.Count;
                tabsPanel.OnCurrentPageChanged += setPage;
                GetElementByName("panelPages").SetActive(true);
                GetElementByName("btnArrowPagesLeft").SetActive(false);
                GetElementByName("btnArrowPagesRight").SetActive(false);
                slide.GetComponent<SlideThreshold>().enabled = false;

                // The titles become "rank", the previous-ranking text, then "rankBaloon", so page
                // 1 carries the previous-ranking title.
                pagesTitleId.Insert(1, GetLockit("mobile.championship.previousRanking"));
                showingPrevChampionship = true;
                tabsPanel.currentPage = 1;
            break; 
            case 1:
                tabsPanel.numberOfTabs = pagesId.Count;
                tabsPanel.OnCurrentPageChanged += setPage;
                GetElementByName("panelPages").SetActive(true);
                tabsPanel.currentPage = 0;
            break; 
            case 3:
                GetElementByName("panelTimer").SetActive(false);
                GetElementByName("textMessage").SetActive(false);
                
                // Traced through: ids become championshipTimeToNext, championshipRanking; types
                // become ChampionshipTimeToNext, ChampionshipRanking; titles become rbName, the
                // previous-ranking text, then "rankBaloon".
                pagesId.Insert(0, "championshipTimeToNext");
                pagesTitleId.Insert(0, championshipInfo.info.rbName);
                pagesTypes.Insert(0, typeof(ChampionshipTimeToNext));

                pagesId.RemoveAt(1);
                pagesTitleId.RemoveAt(1);
                pagesTypes.RemoveAt(1);

                pagesTitleId.Insert(1, GetLockit("mobile.championship.previousRanking"));

                tabsPanel.numberOfTabs = pagesId.Count;
                tabsPanel.OnCurrentPageChanged += setPage;
                GetElementByName("panelPages").SetActive(true);

                showingPrevChampionship = true;
                tabsPanel.currentPage = 0;
            break; 
        }
    }

    private void onFinishedTimer()
    {
        this.onCloseClick();
        _.GetSystem<ChampionshipSystem>().setChampionshipActive(true);
    }

    public void onRightClicked()
    {
        tabsPanel.currentPage++;
    }

    public void onLeftClicked()
    {
        tabsPanel.currentPage--;
    }

    void setPage()
    {
        GetElementByName("pageContent").RemoveChildren();

        // The previous championship is requested only once. Its reply comes back through
        // onPrevChampionshipInfo, which shows the page; in every other case the page is built at
        // once.
        if(showingPrevChampionship && tabsPanel.currentPage != 0 && !prevChampionshipAlreadyGot)
        {
            _.GetSystem<ChampionshipSystem>().getPrevChampionshipInfo(this);
        }
        else
        {
            showPage();
        }

        string _textPageTitle = pagesTitleId[tabsPanel.currentPage];
        // The "rank" title is replaced by the player's rank name instead of going through a lockit
        // lookup.
        if(_textPageTitle == "rank")
        {
            GetText("textPages").text = _.Model.Profile.rankName;
        }
        else
        {
            GetText("textPages").text = GetLockit(_textPageTitle);
        }
    }

    public void onPrevChampionshipInfo(ChampionshipDTO _prevChampionshipInfo)
    {
        prevChampionshipInfo = _prevChampionshipInfo;
        prevChampionshipAlreadyGot = true;
        showPage();
    }

    void showPage()
    {
        Type type = pagesTypes[tabsPanel.currentPage];
        ChampionshipSubpage cs = GetElementByName("pageContent").AddSubWindow(type) as ChampionshipSubpage;
        // Page 0 always gets the current data. Later pages get the previous championship's data
        // when showingPrevChampionship is set.
        cs.FillWithData(showingPrevChampionship && tabsPanel.currentPage != 0 ? prevChampionshipInfo : championshipInfo);
    }

    protected virtual void OnDestroy()
    {
        tabsPanel.OnCurrentPageChanged -= setPage;
    }
}
