/*
 * Opens the fish album screens. Each entry point either asks the server for data and opens a
 * window with the reply, or hands off to ProfileCategoriesSystem with the local player's portal id
 * and the album page preselected.
 */
using App = _;
using UnityEngine;

public class AlbumSystem : AGameSystem
{
    internal void OpenRanking(int level = 0)
    {
        // A level of 0 means the local profile's level: OpenRanking() on a level 12 profile
        // requests ranking 12, while OpenRanking(30) requests 30.
        var myLevel = level == 0 ? App.Model.Profile.level : level;

        App.Endpoints.SendAndRespond<FishAlbumRankDTO>(BRARIMEX.MessageType.GET_ALBUM_RANKING, new object[] { myLevel }, true, albumDTO =>
            App.WindowsManager.OpenWindow<AlbumRanking>().FillWithData(albumDTO));
    }

    internal void openAlbum()
    {
        this.GetSystem<ProfileCategoriesSystem>().OpenProfileCategories(this.GetSystem<LoginSystem>().portalId, typeof(AlbumProfilePage));
    }

    internal void openTrainingFish()
    {
        var playerId = App.GetSystem<LoginSystem>().portalId;

        App.Endpoints.SendAndRespond<PlayerStatsDTO>(BRARIMEX.MessageType.GET_PLAYER_STATS, new object[] {playerId}, true, stats=>
        {
            var profileCategories=App.WindowsManager.OpenWindow<ProfileCategories>();
            profileCategories.init(playerId, stats, typeof(AlbumProfilePage));
            // This lookup runs right after init, so it depends on init having put an
            // AlbumProfilePage in the scene; the page's right-click handler is then invoked as if
            // the user pressed it.
            var pageToSkipTo=GameObject.FindObjectOfType<AlbumProfilePage>();
            pageToSkipTo.onRightClicked();
        });
    }
}
