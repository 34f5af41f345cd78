using BRARIMEX;

/// <summary>
/// The tournament (MainScreenButtonsReciver, MessageGotoWin): its window with the entrants'
/// ranking, and joining it, after which the window opens again with the player's row.
/// </summary>
public class TournamentSystem : AGameSystem
{
	public void OpenTournamentWnd()
	{
		_.Endpoints.SendAndRespond<GetTournamentInfoDTO>(MessageType.GET_TOURNAMENT_INFO, null, true, OpenWindow);
	}

	public void Participate()
	{
		_.Endpoints.SendAndRespond<GetTournamentInfoDTO>(MessageType.PARTICIPATE_IN_TOURNAMENT, null, true, OpenWindow);
	}

	private void OpenWindow(GetTournamentInfoDTO info)
	{
		_.WindowsManager.OpenWindow<TournamentWindow>(false).Init(info);
	}
}
