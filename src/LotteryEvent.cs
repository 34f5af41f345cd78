/*
 * Data shapes for a lottery event. They cover the hub entry with the id of the day to open, and
 * each day's prize pool, draw countdown, winners and tickets.
 */
using UnityEngine;

public class LotteryEventDTO : EventInHubDTO
{
    /// <summary>
    /// The id of the day to open first. A null value makes the window fall back to the first day.
    /// </summary>
    public string day;
}

// Data per day.
public class LotteryEventDayDTO
{
    public int event_id;
    public string container_id;
    public string background;
    public EventRewardDTO pool;
    public Draw draw;
    public Winners winners;
    public Tickets tickets;

    public class Draw
    {
        private UnscaledTimer _duration;
        /// <summary>
        /// Setting this creates a new UnscaledTimer from the value, and reading it returns that
        /// timer's time. Reading it before any set throws a NullReferenceException.
        /// </summary>
        public int duration { get { return _duration.time; } set { _duration = new UnscaledTimer(value); } }
    }

    public class Winners
    {
        public int limit;
        public PlayerAvatarDTO[] list;
    }

    public class Tickets
    {
        public int current;
        public int limit;
        public Purchase purchase;
    }

    public class Purchase
    {
        public int price;
        public string currency;
    }
}
