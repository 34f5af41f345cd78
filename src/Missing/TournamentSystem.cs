using System;

/// <summary>
/// Opens the tournament window (MainScreenButtonsReciver, MessageGotoWin). Declared from its callers;
/// not written yet.
/// </summary>
public class TournamentSystem : AGameSystem
{
	public void OpenTournamentWnd()
	{
		throw new NotImplementedException();
	}
}
