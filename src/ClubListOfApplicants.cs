/*
 * Lists club applicants in a scrolling slot list, giving each slot the accept and reject
 * callbacks, then asks the login system for the applicants' social profiles. When they arrive,
 * each applicant takes the photo and display name of the profile with the same portal id. The
 * visible slots are then refreshed, unless the panel is no longer active.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ClubListOfApplicants : WindowElement {
	public void fillWithData(ClubApplicant[] applicants, System.Func<string, bool> accept, System.Func<string, bool> reject) {
		GetComponent<SlotsWheel>().PopulateScroll<RankingBestFishSlot>((index, slot) => ((RankingBestFishSlot)slot).FillWithData(applicants[index], accept, reject), applicants.Length);

		var portalIds = new List<string>(applicants.Select((member) => member.avatar.portalId));
		_.GetSystem<LoginSystem>().GetProfiles(portalIds).then(this, delegate(List<SocialPlayerProfile> socialProfiles) {
			if (this.gameObject == null || this.gameObject.activeSelf == false) {
				return;
			}

			for (int i = 0; i < applicants.Length; i++) {
				// An applicant with no matching profile keeps whatever avatar and name it already
				// had.
				var socialProfile = socialProfiles.FirstOrDefault ((SocialPlayerProfile t) => {
					return t.getId() == applicants[i].avatar.portalId;
				});

				if (socialProfile != null) {
					applicants [i].avatar.social.avatar = socialProfile.getPhotoURL();
					applicants [i].avatar.social.displayName = socialProfile.getName();
				}

				// This refresh sits inside the loop, so n applicants trigger n slot updates.
				if (this.GetComponent<SlotsWheel>() != null) {
					this.GetComponent<SlotsWheel>().UpdateSlots();
				}
			}
		});
	}
}
