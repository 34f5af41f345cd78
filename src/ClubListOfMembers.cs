/*
 * Lists club members in a scrolling slot list, marking the viewing player's own entry and giving
 * each slot the remove-from-club callback. Dev players are filtered out of what is shown, but
 * Members keeps the unfiltered array. That array is what OnGetProfiles updates with photos and
 * names before it refreshes the slots. The pending profile request is kept in Future so it can be
 * cancelled when the component is destroyed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ClubListOfMembers : WindowElement {
	private ClubMemberDTO[] Members;
	private CachedFuture<SocialPlayerProfile> Future;

	public void fillWithData(ClubMemberDTO[] members, Func<int, string, bool> removeFromClub) {
		this.Members = members;

		// Filtering happens after Members is stored, so Members still holds every entry while the
		// scroll shows only the filtered ones.
		members = Util.FilterDevPlayers(members);

		// you is the displayed entry whose portal id equals the logged-in player's, or null when
		// that player is not in the filtered list.
		var you = members.Any((t) => t.portalId == _.GetSystem<LoginSystem>().portalId) ? members.First((t) => t.portalId == _.GetSystem<LoginSystem>().portalId) : null;

		GetComponent<SlotsWheel>().PopulateScroll<RankingBestFishSlot>((index, slot) => {
			(slot as RankingBestFishSlot).FillWithData(members[index], you, removeFromClub, index);
		}, members.Length);
		
		// Profiles are requested only for the filtered members, so filtered-out entries in Members
		// find no match in the reply.
		var portalIds = new List<string>(members.Select((member) => member.portalId));
		Future = _.GetSystem<LoginSystem>().GetProfiles(portalIds);
		Future.then(this, OnGetProfiles);
	}

	private void OnDestroy() {
		if (Future != null) {
			Future.cancel();
		}
	}

	private void OnGetProfiles(List<SocialPlayerProfile> socialProfiles) {
		if (this.gameObject == null || this.gameObject.activeSelf == false) {
			return;
		}

		for (int i = 0; i < Members.Length; i++) {
			// A null reference for one member is logged and the loop continues, so one bad entry
			// does not stop the others being updated.
			try {
				var socialProfile = socialProfiles.FirstOrDefault ((SocialPlayerProfile t) => {
					return t.getId() == Members[i].portalId;
				});
				
				if (socialProfile != null) {
					Members [i].social.avatar = socialProfile.getPhotoURL();
					Members [i].social.displayName = socialProfile.getName();
				}
			} catch (NullReferenceException e) {
				Debug.LogError ("Exception while getting profiles: " + e.Message + ", stack: " + e.StackTrace);
			}
		}
		
		if (GetComponent<SlotsWheel>() != null) {
			GetComponent<SlotsWheel>().UpdateSlots();
		}
	}
}
