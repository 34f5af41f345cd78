/*
 * One club's entry in a club list, showing its symbol thumbnail, name, member count and required
 * level. A join or apply button is chosen from the club type and the player's level. The club
 * given to Init is kept so the join, apply and info handlers act on it. Joining goes through the
 * club system and logs analytics events for a first-time login. Applying sends a request and hides
 * the apply button on reply, and the info button opens the club window for that club.
 */
using System.Linq;
using UnityEngine.UI;
using BRARIMEX;

internal class ClubPreview : WindowElement, IScroll<ClubFrontDTO>
{
	private ClubFrontDTO clubFrontDTO;
	
	public void Init(ClubFrontDTO clubFrontDTO, object[] args = null, System.Action callback = null)
	{
		this.clubFrontDTO = clubFrontDTO;
		// The thumbnail url is looked up in initial data by the club's symbol id; First throws if
		// no symbol has that id.
		_.TextureManager.SetTexture(GetElementByName<Image>("thumb"), _.InitialData.club.symbols.First((ClubSymbolDTO t) => t.id == clubFrontDTO.symbol).url);
		this.GetElementByName<Text>("clubName").text = clubFrontDTO.name;

		GetElementByName<Text>("clubbersText").text = GetLockit ("fls.club.slot.members") + " " +
			clubFrontDTO.members.count + "/" + clubFrontDTO.members.limit;
		GetElementByName<Text>("reqLevelText").text = GetLockit ("fls.club.slot.level") + " " + clubFrontDTO.level;

		// Below the club's level, both buttons are hidden; for example, a level 5 player sees
		// neither for a level 6 club.
		if (_.Model.Profile.level < clubFrontDTO.level) {
			GetElementByName("join").SetActive (false);
			GetElementByName("apply").SetActive (false);
		} else {
			// The type string decides the button: "open" keeps join, "private" keeps apply, and
			// any other value hides both.
			switch (clubFrontDTO.type) {
			case "open":
				GetElementByName<Text> ("joinTxt").text = GetLockit("fls.str.join");
				GetElementByName("apply").SetActive (false);
				break;
			case "private":
				GetElementByName<Text>("applyTxt").text = GetLockit("fls.btn.apply");
				GetElementByName("join").SetActive (false);
				break;
			default:
				GetElementByName("join").SetActive (false);
				GetElementByName("apply").SetActive (false);
				break;
			}
		}

		GetElementByName<InjectPrefab>("info").GetComponentFromInstance<SmallButton>().Init(ButtonIcon.Info, onInfoClick);
	}
	
	public void onJoinClick()
	{
		_.GetSystem<ClubSystem>().enterClub(clubFrontDTO);

		if (_.GetSystem<LoginSystem>().firstTime) {
			_.Initializer.GetComponent<GoogleAnalyticsV4> ().LogEvent (new EventHitBuilder ()
				.SetEventCategory ("FirstTime")
				.SetEventAction ("JoinClub"));
			
			// The second event's category has the click-queue value appended, so it is logged
			// separately from the plain "FirstTime" event.
			if (_.Initializer.sendQueue) {
				_.Initializer.GetComponent<GoogleAnalyticsV4> ().LogEvent (new EventHitBuilder ()
					.SetEventCategory ("FirstTimeAction" + _.Initializer.clicksQueue)
					.SetEventAction ("JoinClub"));
			}
		}
	}
	
	public void onApplyClick()
	{
		_.Endpoints.SendAndRespond<SuccessDTO>(BRARIMEX.MessageType.APPLY_CLUB, new object[]{
			this.clubFrontDTO.id
		}, false, delegate(SuccessDTO success) {
			// The apply button is hidden on any reply, whatever its success value.
			GetElementByName("apply").SetActive(false);
		});
	}
	
	public void onInfoClick() {
		_.GetSystem<ClubSystem>().OpenClubWindow(new ClubWindowOpenContextOther(clubFrontDTO.id), 0);
	}
}
