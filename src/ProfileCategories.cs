/*
 * Runs the profile window's tab row: five tabs including talents for the viewer's own profile,
 * four for another player. It keeps the stats and, on each page change, replaces the shown page
 * with a freshly created one filled from those stats. init may be called repeatedly; each call
 * builds a new TabsPanel and fills sections missing from the new stats with those from the
 * previous call's stats.
 */
using System;

public class ProfileCategories : WindowComponent
{
    public static readonly Type PLAYER_INFO_PAGE_TYPE = typeof(PlayerInfo);
    public static readonly Type ALBUM_PAGE_TYPE = typeof(AlbumProfilePage);
    public static readonly Type BADGES_PAGE_TYPE = typeof(BadgesInfo);
    public static readonly Type TROPHIES_PAGE_TYPE = typeof(Trophies);
    public static readonly Type TALENTS_PAGE_TYPE = typeof(TalentsMain);

    /// <summary>
    /// Index-aligned with YourPagesTitleId: entry i of each array describes the same tab.
    /// </summary>
    private static readonly Type[] YourPagesTypes = {
        PLAYER_INFO_PAGE_TYPE,
        ALBUM_PAGE_TYPE,
        BADGES_PAGE_TYPE,
        TROPHIES_PAGE_TYPE,
        TALENTS_PAGE_TYPE
    };

    private static readonly string[] YourPagesTitleId = {
        "mainProfilePageTitle",
        "str.fls.album.tab_name",
        "badgesTitle",
        "trophyTitle",
        "fls.profile.page.name"
    };

    private static readonly Type[] OtherPagesTypes = {
        PLAYER_INFO_PAGE_TYPE,
        ALBUM_PAGE_TYPE,
        BADGES_PAGE_TYPE,
        TROPHIES_PAGE_TYPE
    };

    private static readonly string[] OtherPagesTitleId = {
        "mainProfilePageTitle",
        "str.fls.album.tab_name",
        "badgesTitle",
        "trophyTitle",
    };

    Type[] PagesTypes;
    string[] PagesTitleId;

    TabsPanel swipePages;
    PlayerStatsDTO playerStats;
    /// <summary>
    /// Remembered across init calls, so a re-init without a page type returns to the last tab.
    /// </summary>
    int currentPageIndex = 0;
    string PortalId;
    PlayerStatsDTO otherStats = null;

    public void init(string portalId, PlayerStatsDTO stats, Type pageType = null, int page = 0) {
        PortalId = portalId;

        if (PortalId == _.GetSystem<LoginSystem>().portalId)
        {
            PagesTypes = YourPagesTypes;
            PagesTitleId = YourPagesTitleId;
        }
        else
        {
            PagesTypes = OtherPagesTypes;
            PagesTitleId = OtherPagesTitleId;
        }

        playerStats = stats;

        _.Model.ProfileModel.Stats = stats;

        // otherStats holds the stats from the previous init, so a later response lacking a section
        // keeps the one already shown; each copied section is also written to ProfileModel.Stats.
        if (otherStats != null) {
            if (playerStats.player == null && otherStats.player != null) {
                playerStats.player = otherStats.player;
                _.Model.ProfileModel.Stats.player = otherStats.player;
            }

            if (playerStats.badges == null && otherStats.badges != null) {
                playerStats.badges = otherStats.badges;
                _.Model.ProfileModel.Stats.badges = otherStats.badges;
            }

            if (playerStats.trophies == null && otherStats.trophies != null) {
                playerStats.trophies = otherStats.trophies;
                _.Model.ProfileModel.Stats.trophies = otherStats.trophies;
            }

            if (playerStats.album == null && otherStats.album != null) {
                playerStats.album = otherStats.album;
                _.Model.ProfileModel.Stats.album = otherStats.album;
            }

            if (playerStats.talents == null && otherStats.talents != null) {
                playerStats.talents = otherStats.talents;
                _.Model.ProfileModel.Stats.talents = otherStats.talents;
            }
        }

        otherStats = stats;

        swipePages = new TabsPanel {
            numberOfTabs = PagesTypes.Length
        };

        swipePages.OnCurrentPageChanged += onCurrentPageChanged;

        // Array.IndexOf returns -1 when the requested type is not in this profile's list, e.g.
        // TalentsMain on another player's profile. Without a type the last shown index is reused;
        // a non-zero page overrides both, so page 3 selects trophies.
        int currentPage = pageType != null ? Array.IndexOf(PagesTypes, pageType) : currentPageIndex;

        if (page != 0) {
            currentPage = page;
        }

        swipePages.currentPage = currentPage;
    }

    protected virtual void OnDisable() {
        swipePages.OnCurrentPageChanged -= onCurrentPageChanged;
    }

    void OnEnable() {
        if (swipePages != null) {
            swipePages.OnCurrentPageChanged += onCurrentPageChanged;
        }
    }

    public void onLeftClicked() {
        swipePages.currentPage--;
    }

    public void onRightClicked() {
        swipePages.currentPage++;
    }

    public void onCurrentPageChanged() {
        setPage(swipePages.currentPage);
    }

    private void setPage(int pageIndex) {
        currentPageIndex = pageIndex;

        // Removing the container's children first means each tab switch destroys the previous page
        // and builds a new one, so no page state survives switching.
        GameObjectExtensions.RemoveChildren(GetElementByName("subWndContainer"));
        GetElementByName<UnityEngine.UI.Text>("textPages").text = GetLockit(PagesTitleId[pageIndex]);
        var page = (ProfileCategoriesPage)GameObjectExtensions.AddSubWindow(GetElementByName("subWndContainer"), PagesTypes[pageIndex]);
        // Every page receives the same merged playerStats; the optional parameters are left at
        // their defaults.
        page.FillWithData(PortalId, playerStats);
    }
}
