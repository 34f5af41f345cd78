/*
 * Keeps the hub's event list, dropping on assignment every event whose type is null, either
 * because it was never set or because its text matched no known kind.
 */
using System.Linq;

public class EventHubDTO
{
    EventInHubDTO[] _events;

    public EventInHubDTO[] events
    {
        get
        {
            return this._events;
        }
        set
        {
            this._events = value.Where(delegate (EventInHubDTO e)
            {
                return e.type != null;
            }).ToArray<EventInHubDTO>();
        }
    }
}
