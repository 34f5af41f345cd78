/*
 * Base for the ways the club window can be opened: each subclass chooses its tabs through getPages
 * and returns its own reopenAfterJoin flag. The static builders return tabs whose content is made
 * only when the tab's delegate runs with its container. Most of them send a server request and add
 * the matching panel when the reply comes. The kick, accept and reject actions are built here as
 * callbacks passed to the list panels.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public abstract class ClubWindowOpenContext {
	public abstract List<BaseSubPage> getPages(bool hasOwnClub, int clubId, TabWindow tabWindow, ClubMemberType memberType);
	internal abstract bool reopenAfterJoin();

	protected static BaseSubPage getChatPage(TabWindow tabWindow, int clubId) {
		return new BaseSubPage("fls.club.manage.shoutbox.title", delegate(GameObject container) {
			// Fetches the shoutbox for the club, passing the club id and 0, and fills the shoutbox
			// panel from the reply.
			_.Endpoints.SendAndRespond<ShoutboxFetchDTO>(BRARIMEX.MessageType.CLUB_SHOUTBOX_FETCH, new object[]{clubId, 0}, true, delegate(ShoutboxFetchDTO tmp2) {	
				container.AddSubWindow<ClubShoutboxWindow>().FillWithData(tmp2, clubId);
			});
		});
	}

	protected static BaseSubPage getClubInfoPage(TabWindow tabWindow, int clubId, bool canEdit) {
		return new BaseSubPage("mainProfilePageTitle", delegate(GameObject container) {
			_.Endpoints.SendAndRespond<object>(BRARIMEX.MessageType.GET_CLUB, new object[]{clubId}, true, delegate(object tmp) {
				// A null club reply shows no details: it sends REFRESH_MESSAGES with an empty
				// string array and closes every window above the main screen.
				if (tmp != null) {
					container.AddSubWindow<ClubDetails>().fillWithData(tmp as ClubFrontDTO, canEdit);
				} else {
					_.Endpoints.Send(BRARIMEX.MessageType.REFRESH_MESSAGES, new object[]{new string[0]}, false);
					_.WindowsManager.CloseAllAbove(typeof(MainScreenWindow));
				}
			});
		});
	}

	protected BaseSubPage getClubSearchPage(TabWindow tabWindow) {
		return new BaseSubPage("fls.str.search", delegate(GameObject container) {
            // Passing null only clears the list, so the tab starts empty and results appear after
            // a search.
            container.AddSubWindow<ClubSearchCategoryPage>().fillWithData(null);
        });
	}
	
	protected static BaseSubPage getClubsListPage(TabWindow tabWindow) {
		return new BaseSubPage("mobile.findClub", delegate(GameObject container) {
			_.Endpoints.SendAndRespond<object>(BRARIMEX.MessageType.GET_SUGGESTED_CLUBS, new object[] { 1 }, true, delegate(object msg) {
				container.AddSubWindow<ClubListingCategoryPage>().fill(msg as ClubListDTO);
			});
		});
	}
	
	protected static BaseSubPage getCreateClubPage(TabWindow tabWindow) {
		return new BaseSubPage("fls.str.create", delegate(GameObject container) {
			container.AddSubWindow<ClubWindowCreate>().fillWithData(new ClubWindowCreate.Create());
		});
	}

	protected static BaseSubPage getClubMembersPage(TabWindow tabWindow, int clubId) {
		return new BaseSubPage("fls.str.manage.members", delegate(GameObject container) {
			_.Endpoints.SendAndRespond<ClubMemberDTO[]>(BRARIMEX.MessageType.GET_CLUB_MEMBERS, new object[]{clubId}, true, delegate(ClubMemberDTO[] tmp2) {
				// Null member entries are dropped before the list is built.
				tmp2 = tmp2.Where((t) => t != null).ToArray();

				// The kick callback opens a confirmation and returns true at once, before the
				// player answers. On confirm, it closes the prompt, sends KICK_FROM_CLUB without
				// waiting for a reply, and asks the tab window to refresh its current page.
				var removeFromClub = new System.Func<int, string, bool>((int clubIdTmp, string portalId) => {
					_.WindowsManager.OpenWindow<YesNoWindow>(false).Init(_.GetSystem<LockitSystem>().GetLockit("goldConfirmationMessage"), delegate {
						_.WindowsManager.CloseWindow<YesNoWindow>();
						_.Endpoints.Send(BRARIMEX.MessageType.KICK_FROM_CLUB, new object[]{clubIdTmp, portalId}, true);
						tabWindow.OnCurrentPageChanged();
					}, null);
				    return true;
				});
				container.AddSubWindow<ClubListOfMembers>().fillWithData(tmp2, removeFromClub);
			});
		});
	}

	protected static BaseSubPage getApplicantsPage(TabWindow tabWindow, int clubId) {
		return new BaseSubPage("fls.str.manage.applications", delegate(GameObject container) {
			// Accept and reject ignore the reply content and reopen the club window on tab index 3
			// with the Me context. For a member allowed to see applicants, those tabs are info,
			// members, chat and applicants, so index 3 is the applicants tab again.
			var accept = new System.Func<string, bool>((portalId) => {
				_.Endpoints.SendAndRespond<object>(BRARIMEX.MessageType.ACCEPT_CLUB_APPLICATION, new object[]{clubId, portalId}, true, delegate(object tmp) {
					_.WindowsManager.CloseWindow<ClubWindow>();
					var clubWindow = _.WindowsManager.OpenWindow<ClubWindow>(false);
					clubWindow.prepare(new ClubWindowOpenContextMe());
					clubWindow.init(3);
				});
				return true;
			});

			var reject = new System.Func<string, bool>((portalId) => {
				_.Endpoints.SendAndRespond<object>(BRARIMEX.MessageType.REJECT_CLUB_APPLICATION, new object[]{clubId, portalId}, true, delegate(object tmp) {
					_.WindowsManager.CloseWindow<ClubWindow>();
					var clubWindow = _.WindowsManager.OpenWindow<ClubWindow>(false);
					clubWindow.prepare(new ClubWindowOpenContextMe());
					clubWindow.init(3);
				});
				return true;
			});

			// The reply is cast with as, so a reply of any other type reaches the list panel as
			// null.
			_.Endpoints.SendAndRespond<object>(BRARIMEX.MessageType.GET_CLUB_APPLICATIONS, new object[]{clubId}, true, delegate(object tmp) {
				container.AddSubWindow<ClubListOfApplicants>().fillWithData(tmp as ClubApplicant[], accept, reject);
			});
		});

	}
}
