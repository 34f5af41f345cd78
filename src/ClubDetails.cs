/*
 * Shows one club's details panel: its avatar slot, description, level, type and member count. It
 * then sets the leave, edit and gifts controls by whether the viewing profile belongs to that
 * club. The club passed to fillWithData is kept, so leaveClub and onEditClubClick can later use
 * its id, member count and name. When the profile matches the club but its personal club data is
 * missing, the panel subscribes to the profile's club-personal change event to fill the gift count
 * later, and OnDestroy removes that subscription.
 */
using BRARIMEX;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClubDetails : WindowElement
{
	private ClubFrontDTO clubFrontDTO;

	/// <summary>
	/// Fills the with data.
	/// </summary>
	/// <param name="msg">Message.</param>
	/// <param name="canEdit">Signals if this client can edit this club</param>
	public void fillWithData(ClubFrontDTO msg, bool canEdit)
	{
		this.clubFrontDTO = msg;
		GetElementByName("clubAvatarPlaceholder").AddSubWindow<RankingBestFishSlot>().FillWithData(msg);

		GetElementByName<Text>("clubDescriptionText").text = msg.description;
		GetElementByName<Text>("txtLevel").text = msg.level.ToString();
		GetElementByName<Text>("txtClubTypeDesc").text = msg.type;
		GetElementByName<Text>("txtMembersCount").text = msg.members.count + "/" + msg.members.limit;

		ProfileDTO profile = _.Model.Profile;

		// Leave and gifts start hidden and are shown only when the profile's club id equals this
		// club's id, so viewing another club never offers them.
		GetElementByName("btnLeaveClub").SetActive(false);
		GetElementByName("editClubButton").SetActive(canEdit);
		GetElementByName("gifts").SetActive(false);
		if (profile.clubInfo != null && profile.clubInfo.id == msg.id) {
			GetElementByName("gifts").SetActive(true);
			GetElementByName("btnLeaveClub").SetActive(true);
			if (profile.IsInClub ())
			{
				GetText ("txtGiftNoAmt").text = profile.clubPersonal.buff.points.ToString ();
			} 
			else
			{
				// The club id matches but no personal club data is loaded yet, so the gift count
				// stays hidden until updateBuffs receives it through the change event.
				GetElementByName("giftNo").SetActive(false);
				_.Model.Profile.onClubPersonalChanged += updateBuffs;
			}
		}

		GetElementByName<InjectPrefab>("btnMoreInfo").GetComponentFromInstance<SmallButton>().Init(ButtonIcon.Info, delegate() {
			_.WindowsManager.OpenWindow<MessageWindow>(false).Init(GetLockit("fls.str.club.rules.message"), GetLockit("fls.str.club.rules.header"), false);
		});
		GetComponent<SoftMaskDependingOnTallScreen> ().Run ();
	}

	/// <summary>
	/// Handler for the profile's club-personal change: shows the gift points from the new data and
	/// re-runs the soft mask, as fillWithData does after toggling elements.
	/// </summary>
	private void updateBuffs(ClubPersonalDTO dto)
	{
		GetText ("txtGiftNoAmt").text = dto.buff.points.ToString ();
		GetElementByName("giftNo").SetActive(true);
		GetComponent<SoftMaskDependingOnTallScreen> ().Run();
	}
	
	public void leaveClub()
	{
		// A club with a single member is removed with REMOVE_CLUB on the shown club's id rather
		// than left; for example, a count of 1 takes this branch and a count of 2 sends
		// LEAVE_CLUB.
		if (clubFrontDTO.members.count == 1)
		{
			_.WindowsManager.OpenWindow<YesNoWindow>(false).Init(GetLockit("str.fls.quests.question_skip"), delegate
      		{
				_.Endpoints.SendAndRespond<SuccessDTO>(MessageType.REMOVE_CLUB, new object[]{
					this.clubFrontDTO.id
				}, true, delegate(SuccessDTO msg) {
					if (msg.success)
					{
						_.Model.Profile.clubPersonal = null;
						_.Model.Profile.clubInfo = null;
					}
					// Here the windows are closed and the player's own club window is reopened
					// whatever the reply; the profile's club data is cleared only on success.
					_.WindowsManager.CloseWindow<StandaloneTabWindow>();
					_.WindowsManager.CloseWindow<ClubWindow>();
					_.GetSystem<ClubSystem>().OpenClubWindow(new ClubWindowOpenContextMe(), 0);
				} 
				);
			}, null);
		}
		else 
		{
			_.WindowsManager.OpenWindow<YesNoWindow>(false).Init(GetLockit("str.fls.quests.question_skip"), delegate
      		{
				// This branch sends the profile's own club id, not the id of the club shown in the
				// panel.
				_.Endpoints.SendAndRespond<SuccessDTO>(MessageType.LEAVE_CLUB, new object[]{
					_.Model.Profile.clubInfo.id
				}, true, delegate(SuccessDTO msg) {
					bool success = msg.success;
					// On failure nothing in this callback closes or reopens a window, and the
					// profile keeps its club data.
					if (success)
					{
						_.Model.Profile.clubInfo = null;
						_.Model.Profile.clubPersonal = null;
						_.WindowsManager.CloseWindow<YesNoWindow>();
						_.WindowsManager.CloseWindow<ClubWindow>();
						_.GetSystem<ClubSystem>().OpenClubWindow(new ClubWindowOpenContextMe(), 0);
					}
				} 
				);
			}, null);
		}
	}

	public void OnDestroy()
	{
		// Removing a handler that was never added has no effect on a C# event, so this runs the
		// same whether or not fillWithData subscribed.
		_.Model.Profile.onClubPersonalChanged -= updateBuffs;
	}

	public void onRankingClick ()
	{
		_.GetSystem<ClubSystem>().openClubRanking();
	}

	public void onEditClubClick() 
	{
		// Opens a one-tab window titled with the club name. When that tab is shown, it fetches the
		// club again with GET_CLUB and fills the create form in edit mode from the reply.
		var window = _.WindowsManager.OpenWindow<StandaloneTabWindow>(false);
		BaseSubPage page = new BaseSubPage("fls.str.manage.edit", delegate(GameObject container) {
			_.Endpoints.SendAndRespond<object>(BRARIMEX.MessageType.GET_CLUB, new object[]{
				this.clubFrontDTO.id
			}, true, delegate(object msg2) {
				container.AddSubWindow<ClubWindowCreate>().fillWithData(new ClubWindowCreate.Edit(msg2 as ClubFrontDTO));
			}
			);
		});
		
		var pages = new List<BaseSubPage>{ page };
		
		window.prepare(pages, clubFrontDTO.name);
		window.init(0);
	}
}
