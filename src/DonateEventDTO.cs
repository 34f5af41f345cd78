/// <summary>
/// Holds the client-side state of a donation event: the primary event info with its point
/// thresholds, plus one slot per event day for that day's donatable items, filled when the items
/// are fetched. The nested types describe a threshold, the current, yours and next thresholds
/// together, and the server reply after a donation.
/// </summary>
public class DonateEventDTO
{
    public DonateEventPrimaryDTO primaryInfo;
    public DonateEventDayDTO[] days;

    public DonateEventDTO(DonateEventPrimaryDTO primary)
    {
        primaryInfo = primary;
        // The length matches the primary day list so the same index addresses both. Entries start
        // null until a day's items arrive.
        days = new DonateEventDayDTO[primary.days.Length];
    }

	public bool IsMax
	{
        // True when your threshold id equals the next threshold id; the window then shows limit
        // texts instead of a next target.
        get { return primaryInfo.points.yours.id == primaryInfo.points.next.id; }
    }

	#region Subclasses
	public class Points
    {
        public int id;
        public long value;
        public EventRewardDTO reward;
    }

    public class PointsContainer
    {
        public Points current;
        public Points yours;
        public Points next;
    }

    public class AfterDonateItemDTO
    {
        public PointsContainer points;
        public ItemToDonate item;
    }
    #endregion

}

public class ItemToDonate
{
    public string id;
    public int amount;
    public int points;
}

public class DonateEventPrimaryDTO : EventInHubDTO
{
    public DonateEventDTO.PointsContainer points;
}

public class DonateEventDayDTO
{
    public int duration
    {
        // Turns a remaining duration into an absolute deadline on Time.unscaledTime, e.g. duration
        // 300 at unscaledTime 12.7 gives (int)12.7 + 300 = 312.
        set { changeItemsTime = (int)UnityEngine.Time.unscaledTime + value; }
    }
    public int changeItemsTime;

    public ItemToDonate[] items; //[ { id: string, amount: number, points: number } ]

}
