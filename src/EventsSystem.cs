using BRARIMEX;

/// <summary>
/// The fish events: opens the events hub with every event's card (MainScreenButtonsReciver,
/// SeasonalEventSplashWindow, SeasonalEventWindow), opens the blackjack event with its rooms and fetches
/// the event ranking (EventRankingWindow).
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

	/// <summary>
	/// The blackjack event that RoomSystem.GetEventWithRooms asks for with no callback: its window with
	/// the rooms, as the hub's card opens it.
	/// </summary>
	[SubscribeTo(typeof(EventBlackjackDTO))]
	public void OnEventBlackjack(MessageType mt, EventBlackjackDTO msg, JS.Data json, object data)
	{
		_.WindowsManager.OpenWindow<EventBlackjackMainConnector>(false).Init(msg);
	}

	public Future<GetEventRankingDTO> getEventRanking()
	{
		Future<GetEventRankingDTO> ranking = new Future<GetEventRankingDTO>();
		_.Endpoints.SendAndRespond<GetEventRankingDTO>(MessageType.GET_EVENT_RANKING, null, false, ranking.finish);
		return ranking;
	}
}
