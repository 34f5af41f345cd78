/*
 * Fetches a player's stats from the server and opens the profile categories window with them,
 * optionally on a given page type.
 */
using App = _;
using System;

public class ProfileCategoriesSystem : AGameSystem
{
    public void OpenProfileCategories(string playerId, Type pageType = null)
    {
        App.Endpoints.SendAndRespond<PlayerStatsDTO>(BRARIMEX.MessageType.GET_PLAYER_STATS, new object[] { playerId }, true, (stats) =>
        {
            var categories = App.WindowsManager.OpenWindow<ProfileCategories>();

            // A null pageType is passed on to init unchanged.
            categories.init(playerId, stats, pageType);
        }
        );
    }
}
