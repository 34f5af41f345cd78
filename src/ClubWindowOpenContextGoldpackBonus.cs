/*
 * Gives the club window only the suggested-clubs and search tabs, ignoring whether the player has
 * a club, and returns false from reopenAfterJoin.
 */
using System.Collections.Generic;

public class ClubWindowOpenContextGoldpackBonus : ClubWindowOpenContext {
	public override List<BaseSubPage> getPages(bool hasOwnClub, int clubId, TabWindow tabWindow, ClubMemberType memberType) {
		return new List<BaseSubPage>() {
			getClubsListPage(tabWindow),
			getClubSearchPage(tabWindow)
		};
	}

	internal override bool reopenAfterJoin() {
		return false;
	}
}
