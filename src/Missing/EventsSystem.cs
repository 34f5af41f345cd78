using System;

/// <summary>
/// The fish events: opens the main events window and fetches the event ranking
/// (MainScreenButtonsReciver, SeasonalEventSplashWindow, SeasonalEventWindow, EventRankingWindow).
/// Declared from its callers; not written yet.
/// </summary>
public class EventsSystem : AGameSystem
{
	public void OpenMainEventsWnd()
	{
		throw new NotImplementedException();
	}

	/// <summary>The lower-case spelling SeasonalEventWindow uses.</summary>
	public void openMainEventsWnd()
	{
		throw new NotImplementedException();
	}

	public Future<GetEventRankingDTO> getEventRanking()
	{
		throw new NotImplementedException();
	}
}
