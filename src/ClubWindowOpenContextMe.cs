/*
 * Tabs for the player's own club view. In a club, they are info (editable if the member type
 * allows), members and chat, plus applicants when the member type allows it. Otherwise they are
 * the suggested list, search, and create.
 */
using System.Collections.Generic;

public class ClubWindowOpenContextMe : ClubWindowOpenContext {
	public override List<BaseSubPage> getPages(bool hasOwnClub, int clubId, TabWindow tabWindow, ClubMemberType memberType) {
		List<BaseSubPage> pages = new List<BaseSubPage>();

		if (hasOwnClub == true) {
			pages.Add(getClubInfoPage(tabWindow, clubId, memberType.canEditClub));
			pages.Add(getClubMembersPage(tabWindow, clubId));
			pages.Add(getChatPage(tabWindow, clubId));
			
			if (memberType.canSeeApplicantsPage) {
				pages.Add(getApplicantsPage(tabWindow, clubId));
			}
		} else {
			pages.Add(getClubsListPage(tabWindow));
			pages.Add(getClubSearchPage(tabWindow));
			// The create tab is added when locked-feature data or its tabs are missing, or when
			// the profile level reaches the unlock level; with an unlock level of 10, it appears
			// from level 10 on.
			if(_.Model.LockedFeatures == null || _.Model.LockedFeatures.tabs == null || 
			   _.Model.LockedFeatures.tabs.tabs_club_enter_create.level <= _.Model.Profile.level)
				pages.Add(getCreateClubPage(tabWindow));
		}

		return pages;
	}

	internal override bool reopenAfterJoin() {
		return true;
	}
}
