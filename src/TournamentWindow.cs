/// <summary>
/// The tournament's ranking (TournamentSystem): a row for each entrant, the player's own among them
/// when he takes part; otherwise the join button (btnJoin).
/// </summary>
public class TournamentWindow : WindowComponent
{
	public void Init(GetTournamentInfoDTO info)
	{
		GetElementByName<SlotsWheel>("participantsContent").PopulateScroll<RankingBestFishSlot>(
			(index, slot) => ((RankingBestFishSlot)slot).FillWithData(info.people[index]),
			info.people.Length);
		GetElementByName("btnJoin").SetActive(!info.participating);
	}

	public void onJoinClick()
	{
		GetSystem<TournamentSystem>().Participate();
	}
}
