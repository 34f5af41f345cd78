/*
 * Club tab window whose tabs come from an open-context object. prepare must be called before the
 * tabs are built, or FillSubPages throws. It works out whether the profile is in a club, the club
 * id (0 when not) and the member type, then hands them to the context's getPages.
 */
using System.Collections.Generic;

public class ClubWindow : TabWindow {
	public ClubWindowOpenContext context { get; private set; }

	protected override string GetTitle() {
		return GetLockit("fls.club.enter.title");
	}

	internal ClubWindow prepare(ClubWindowOpenContext context) {
		this.context = context;
		return this;
	}

	protected override List<BaseSubPage> FillSubPages() {
		if (context == null) {
			throw new System.Exception("Please call prepare function before calling init");
		}

		var hasOwnClub = _.Model.Profile.IsInClub();
		var clubId = hasOwnClub ? _.Model.Profile.clubPersonal.id : 0;
		// Outside a club the member type defaults to Member; the repeated IsInClub check gives the
		// same result as hasOwnClub.
		var memberType = hasOwnClub && _.Model.Profile.IsInClub()
			? ClubMemberType.fromString(_.Model.Profile.clubPersonal.member.type)
			: ClubMemberType.Member;

		return context.getPages(hasOwnClub, clubId, this, memberType);
	}
}
