using BRARIMEX;

/// <summary>
/// The fish events: opens the events hub with every event's card (MainScreenButtonsReciver,
/// SeasonalEventSplashWindow, SeasonalEventWindow) and fetches the event ranking (EventRankingWindow).
/// </summary>
public class EventsSystem : AGameSystem
{
	public void OpenMainEventsWnd()
	{
		_.Endpoints.SendAndRespond<EventHubDTO>(MessageType.GET_FISH_EVENT_HUB, null, true, hub =>
		{
			_.WindowsManager.OpenWindow<HubSplash>(false).Init(hub);
		});
	}

	public Future<GetEventRankingDTO> getEventRanking()
	{
		Future<GetEventRankingDTO> ranking = new Future<GetEventRankingDTO>();
		_.Endpoints.SendAndRespond<GetEventRankingDTO>(MessageType.GET_EVENT_RANKING, null, false, ranking.finish);
		return ranking;
	}
}
