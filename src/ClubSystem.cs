/*
 * Handles club actions through server messages. A club ranking reply opens the ranking window,
 * joining a club closes the club window and may reopen it, and a successful buff send refreshes
 * the shoutbox. The reply handlers are static delegates, so they reach windows through the window
 * manager rather than through instance state.
 */
using UnityEngine;

using JT;

public class ClubSystem : AGameSystem
{
	[SubscribeTo(typeof(ClubRankingDTO))]
	public void listenToClubRankDTO(BRARIMEX.MessageType mt, ClubRankingDTO clubRankingDTO, JS.Data json, object obj)
	{
		_.WindowsManager.OpenWindow<ClubRanking>().init(clubRankingDTO);	
	}


	internal void openClubRanking()
	{
		Send(BRARIMEX.MessageType.GET_CLUB_RANKING);
	}


	public void OpenClubWindow(ClubWindowOpenContext context, int pageNumber = 0)
	{
		ClubWindow cw = _.WindowsManager.OpenWindow<ClubWindow>();
		// prepare sets the context before init builds the page.
		cw.prepare(context);
		cw.init(pageNumber);
	}


	static SendResponse<SuccessDTO> enterClubResponse = (SuccessDTO success)=>
	{
		ClubWindow cw = _.WindowsManager.GetWindow<ClubWindow>();
		if(cw != null)
		{
			_.WindowsManager.CloseWindow<ClubWindow>();	
			// Closes any open club window whatever the reply says. It then reopens the window on
			// the player's own club at page 0 only when the old context asks for it.
			if(cw.context.reopenAfterJoin())
			{
				_.WindowsManager.OpenWindow<ClubWindow>().prepare(new ClubWindowOpenContextMe()).init(0);
			}
		}
	};

	internal void enterClub(ClubFrontDTO dto)
	{
		_.Endpoints.SendAndRespond<SuccessDTO>(BRARIMEX.MessageType.ENTER_CLUB, new object[]{dto.id}, true, enterClubResponse);
	}

	static SendResponse<SuccessDTO> clubBuffSendwResponse = (SuccessDTO msg)=>
	{
		if(msg.success)
		{
			_.WindowsManager.CloseWindow<MessageSmallElements>();
			ClubShoutboxWindow csw = _.WindowsManager.GetSubWindow<ClubWindow, ClubShoutboxWindow>();
			if(csw!=null)
			{
				csw.RefreshMe();
			}
		}
	};

	internal void SendBuffTo(ShopItemDTO dto, string who, int clubId)
	{
		// The arguments go in the order recipient, club id, item id.
		_.Endpoints.SendAndRespond<SuccessDTO>(BRARIMEX.MessageType.CLUB_BUFF_SEND, 
			new object[]{who, clubId, dto.id}, true, clubBuffSendwResponse);
	}
}
