/*
 * Shows another club's info and members tabs for the id given at construction. getPages ignores
 * its clubId argument and the player's own club, and the info tab never allows editing.
 */
using System.Collections.Generic;

public class ClubWindowOpenContextOther : ClubWindowOpenContext {
	public readonly int clubId;

	public ClubWindowOpenContextOther(int otherClubId) {
		this.clubId = otherClubId;
	}

	public override List<BaseSubPage> getPages(bool hasOwnClub, int clubId, TabWindow tabWindow, ClubMemberType memberType) {
		List<BaseSubPage> pages = new List<BaseSubPage> () {
			getClubInfoPage(tabWindow, this.clubId, false)
		};
		pages.Add(getClubMembersPage(tabWindow, this.clubId));

		return pages;
	}

	internal override bool reopenAfterJoin() {
		return true;
	}
}
