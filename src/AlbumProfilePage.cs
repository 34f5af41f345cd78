/*
 * Runs the album tab as a row of sub-pages: a main page, a training page only on the viewer's own
 * profile, then one page per continent. setPage hides every built sub-window and, for a page not
 * built yet, requests its data from the server. The response returns through fillWithData or
 * fillContinentPage, which build the sub-window once and store it in albumPages; later visits only
 * toggle it.
 */
using System;
using System.Collections.Generic;

public class AlbumProfilePage : ProfileCategoriesPage
{
    public string PortalID;

    TabsPanel swipePages;

    /// <summary>
    /// Keyed by tab index, which matches swipePages.currentPage; each entry's id is what setPage
    /// sends to the server.
    /// </summary>
    readonly Dictionary<int, AlbumSubPage> albumPages = new Dictionary<int, AlbumSubPage>();

    /// <summary>
    /// Runs once per instance, since Dictionary.Add throws on a repeated key 0. Example with three
    /// continents on the viewer's own profile: keys 0 main, 1 training, 2 to 4 continents, five
    /// tabs; another player's profile gives keys 0 to 3 and four tabs.
    /// </summary>
    public override void FillWithData(string portalId, PlayerStatsDTO stats, bool buttonVisible = false, CaughtFishDTO fish = null)
    {
        albumPages.Add(0, new AlbumSubPage(typeof(AlbumMainProfilePage), GetLockit("mainProfilePageTitle"), 0));
        PortalID = portalId;
        int i = 1;

        if (portalId == _.GetSystem<LoginSystem>().portalId)
        {
            albumPages.Add(i, new AlbumSubPage(typeof(AlbumMainProfilePage), GetLockit("fishTrainingPageTitle"), -1));
            i++;
            swipePages = new TabsPanel {
                numberOfTabs = stats.album.Length + 2
            };
        }
        else
        {
            swipePages = new TabsPanel {
                numberOfTabs = stats.album.Length + 1
            };
        }

        foreach (AlbumFisheryDTO fishery in stats.album) {
            // The continent's id_str fills the lockit key template; its numeric id becomes the
            // request id.
            string title = GetLockit("str.continents.{continentName}.name".Replace("{continentName}", fishery.id_str));
            albumPages.Add(i++, new AlbumSubPage(typeof(AlbumContinentPage), title, fishery.id));
        }

        swipePages.OnCurrentPageChanged += onCellXChanged;
        swipePages.currentPage = 0;
    }

    public void fillWithData(AlbumMainPageDTO albumMainPageDTO)
    {
        // The main page is built only on the first response; unlike fillContinentPage, this shows
        // page 0 without checking swipePages.currentPage.
        if (albumPages[0].subWindow == null) {
            var continent = GameObjectExtensions.AddSubWindow<AlbumMainProfilePage>(GetElementByName("content")).gameObject;
            albumPages[0].subWindow = continent;
            continent.GetComponent<AlbumMainProfilePage>().fillWithData(albumMainPageDTO, PortalID == _.GetSystem<LoginSystem>().portalId);
        }

        setPage(0);
    }

    public void fillWithData(AlbumContinentFishDTO continentFish)
    {
        // Without a page index the response is tied to whatever tab is current when it arrives.
        fillContinentPage(continentFish, swipePages.currentPage);
    }

    private void fillContinentPage(AlbumContinentFishDTO continentFish, int page)
    {
        if (albumPages[page].subWindow == null) {
            var continent = GameObjectExtensions.AddSubWindow<AlbumContinentPage>(GetElementByName("content")).gameObject;
            albumPages[page].subWindow = continent;
            continent.GetComponent<AlbumContinentPage>().fillWithData(continentFish, PortalID == _.GetSystem<LoginSystem>().portalId);
        }

        // The response may arrive after the user has swiped on, so the page is shown only if it is
        // still current and otherwise stays hidden until visited.
        if (page == swipePages.currentPage) {
            setPage(page);
        } else {
            albumPages[page].subWindow.SetActive(false);
        }
    }

    void OnDisable() {
        swipePages.OnCurrentPageChanged -= onCellXChanged;
    }

    void OnEnable() {
        // swipePages exists only after FillWithData, so an enable before that has nothing to
        // subscribe to.
        if (swipePages != null) {
            swipePages.OnCurrentPageChanged += onCellXChanged;
        }
    }

    public void onLeftClicked() {
        swipePages.currentPage--;
    }

    public void onRightClicked() {
        swipePages.currentPage++;
    }

    public void onCellXChanged() {
        setPage(swipePages.currentPage);
    }

    private void setPage(int page) {
        GetElementByName<UnityEngine.UI.Text>("albumTextPages").text = albumPages[page].title;

        foreach (var pageInfo in albumPages.Values) {
            if (pageInfo.subWindow != null) {
                pageInfo.subWindow.SetActive(false);
            }
        }

        if (albumPages[page].subWindow == null) {

            if (page == 0) {
                _.Endpoints.Send<AlbumMainPageDTO>(BRARIMEX.MessageType.GET_ALBUM_MAIN_PAGE, new object[] {
                    albumPages[0].id,
                    PortalID
                }, true, null, (albumDTO) => {
                    // The callback works on the AlbumProfilePage under the window currently on
                    // top, not on this instance; if that window is not a ProfileCategories the
                    // data is dropped.
                    var pr = _.WindowsManager.GetWindowOnTop() as ProfileCategories;

                    if (pr != null) {
                        var profile = pr.GetComponentInChildren<AlbumProfilePage>();

                        if (profile == null) {
                            throw new Exception ("Album profile page was null.");
                        }

                        profile.fillWithData(albumDTO);
                    }
                });

            } else {
                // The own album's training page already carries -1.
                int id = albumPages[page].id;

                _.Endpoints.Send<AlbumContinentFishDTO>(BRARIMEX.MessageType.GET_ALBUM_FISH_FOR_CONTINENT, new object[] {
                    id,
                    PortalID
                }, true, null, (albumDTO) => {
                    foreach(var fish in albumDTO) {
                        _.Model.FisheryModel.SetFishesTrainingData(fish.id, fish.training);
                    }

                    var pr = _.WindowsManager.GetWindowOnTop() as ProfileCategories;
                    // The page index captured when the request was sent decides which tab the data
                    // belongs to.
                    if (pr != null) pr.GetComponentInChildren<AlbumProfilePage>().fillContinentPage(albumDTO, page);
                });
            }

        } else {
            albumPages[page].subWindow.SetActive(true);
        }
    }
}
