/*
 * Profile tab that copies the stats' badges into a list for the attached ScrollBehaviour to build
 * BadgeSlot entries; null stats or badges give an empty list.
 */
using System.Collections.Generic;

public class BadgesInfo : ProfileCategoriesPage
{
    public override void FillWithData(string portalId, PlayerStatsDTO stats, bool buttonVisible = false, CaughtFishDTO fish = null)
    {
        var lista = new List<BadgeDTO> ();

        if (stats != null && stats.badges != null) {
            foreach (BadgeDTO badge in stats.badges) {
                lista.Add (badge);
            }
        }

        var sb = GetComponent<ScrollBehaviour>();
        sb.PopulateScroll<BadgeSlot, BadgeDTO>(lista);
    }
}
