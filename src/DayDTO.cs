using System;
using System.Linq;

/// <summary>
/// One event day. Begin and end are kept as UnscaledTimer values; reading either before it has been
/// set throws.
/// </summary>
public class DayDTO
{
    public string id;

    public string name;

    private UnscaledTimer _begin;

    private UnscaledTimer _end;

    public DayDTO.Status _Status;

    public FishDTO[] fish;

    public int[] recommended;

    public int begin
    {
        get
        {
            return _begin.time;
        }
        set
        {
            _begin = new UnscaledTimer(value);
        }
    }

    public int end
    {
        get
        {
            return _end.time;
        }
        set
        {
            _end = new UnscaledTimer(value);
        }
    }

    public string status
    {
        set
        {
            _Status = DayDTO.Status.FromString(value);
        }
    }

    /// <summary>
    /// Day status as fixed instances, which lets callers compare with == against the static fields.
    /// </summary>
    public class Status
    {
        private readonly string Name;

        public readonly bool IsClickable;

        public Status(string name, bool isClickable)
        {
            Name = name;
            IsClickable = isClickable;
        }

        public static readonly DayDTO.Status Active = new DayDTO.Status("active", true);

        public static readonly DayDTO.Status Failure = new DayDTO.Status("failure", true);

        /// <summary>
        /// Idle is the only status that is not clickable.
        /// </summary>
        public static readonly DayDTO.Status Idle = new DayDTO.Status("idle", false);

        public static readonly DayDTO.Status Success = new DayDTO.Status("success", true);

        private static DayDTO.Status[] All = new DayDTO.Status[]
        {
            Active,
            Failure,
            Idle,
            Success
        };

        internal static Status FromString(string value)
        {
            for (int i = 0; i < All.Length; i++)
            {
                if (All[i].Name == value)
                {
                    return All[i];
                }
            }
            // Unlike the event type, an unknown day status throws here and so fails
            // deserialization of the whole day.
            throw new ArgumentException("There is no Status from string: (" + value + ").");
        }
    }

}
