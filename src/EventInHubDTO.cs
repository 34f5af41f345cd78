/*
 * Describes one hub event: its timing, score, reward thresholds and a Type that names the event
 * kind and holds the action that opens its window. begin and end are seconds relative to when the
 * object was built. ReceivedAt records the TimerUpdater clock at construction, so GetTimeToEnd and
 * GetTimeToBegin can subtract the time elapsed since then. Type is a fixed set of shared
 * instances, and the type setter maps text to one of them, or to null with a warning.
 */
using System;
using System.Linq;
using UnityEngine;

public class EventInHubDTO
{
    public int id;
    public string name;
    int _begin;
    int _end;
    public int beginTime;
    public int endTime;
    public bool participating;
    public EntryDTO entry;
    public int place;

    public DayDTO[] days;
    public EventInHubDTO.Type _Type;

    public QuestDTO quest;
    public string background;
    public int score;
    public LevelRestrictionsDTO levels;
    public EventRewardDTO value;
    /// <summary>
    /// A field initializer, so it runs once when the object is constructed. The countdowns below
    /// measure elapsed time from this value.
    /// </summary>
    private int ReceivedAt = (int)@_.Initializer.GetComponent<TimerUpdater>().sinceStart;
    EventRewardDTO[] _thresholds;
    public int begin
    {
        get
        {
            return _begin;
        }
        // beginTime becomes an absolute time on Unity's unscaled clock. For example, setting 120
        // at unscaledTime 50.7 gives 50 + 120 = 170.
        set
        {
            _begin = value;
            beginTime = (int)Time.unscaledTime + value;
        }
    }

    public int end
    {
        get
        {
            return _end;
        }
        set
        {
            _end = value;
            endTime = (int)Time.unscaledTime + value;
        }
    }

    /// <summary>
    /// Returns the first threshold goal above the score, in array order, or -1 when there is none
    /// or thresholds is null. For example, goals 100, 250 and 500 with a score of 250 give 500.
    /// </summary>
    public int goal
    {
        get
        {
            if (thresholds == null)
            {
                return -1;
            }
            foreach (EventRewardDTO eventRewardDTO in thresholds)
            {
                if (eventRewardDTO.goal > score)
                {
                    return eventRewardDTO.goal;
                }
            }
            return -1;
        }
    }

    public EventRewardDTO[] thresholds
    {
        get
        {
            return this._thresholds;
        }
        set
        {
            // Rewards with a goal of 0 or below are dropped, so goal never returns one of them.
            this._thresholds = value.Where(delegate (EventRewardDTO reward)
            {
                return reward.goal > 0;
            }).ToArray<EventRewardDTO>();
        }
    }
    /// <summary>
    /// For example, end 600 received at sinceStart 100 gives 450 when sinceStart reaches 250. The
    /// result goes negative once the event has ended.
    /// </summary>
    internal int GetTimeToEnd()
    {
        return this.end - ((int)@_.Initializer.GetComponent<TimerUpdater>().sinceStart - this.ReceivedAt);
    }
    internal int GetTimeToBegin()
    {
        return this.begin - ((int)@_.Initializer.GetComponent<TimerUpdater>().sinceStart - this.ReceivedAt);
    }
    public string type
    {
        get
        {
            // Null when type was never set or named an unknown kind. EventHubDTO relies on this to
            // filter events out.
            if (_Type == null)
            {
                return null;
            }
            return _Type.Name;
        }
        set
        {
            _Type = EventInHubDTO.Type.FromString(value);
        }
    }
    public class Type
    {
        readonly string name;
        public readonly Action<int> OpenEvent;
        public Type(string name, Action<int> openEvent)
        {
            this.name = name;
            this.OpenEvent = openEvent;
        }
        public string Name
        {
            get
            {
                return this.name;
            }
        }
        /// <summary>
        /// Unknown text logs a warning and returns null instead of throwing, unlike
        /// DayDTO.Status.FromString.
        /// </summary>
        internal static Type FromString(string value)
        {
            Type[] all = All;
            for (int i = 0; i < all.Length; i++)
            {
                Type type = all[i];
                if (type.name == value)
                {
                    return type;
                }
            }
            Debug.LogWarning("There is no Type from string: (" + value + ").");
            return null;
        }

        /// <summary>
        /// Each kind's action sends one request carrying the event id and opens its window from the
        /// reply callback.
        /// </summary>
        public static readonly Type Seasonal = new Type("seasonal", (int id) =>
        {
            @_.Endpoints.SendAndRespond<EventInHubDTO>(BRARIMEX.MessageType.GET_SEASONAL_FISH_EVENT, new object[]
            {
                id
            }, true, delegate (EventInHubDTO msg)
            {
                EventSeasonalMainConnector eventSeasonalMainConnector = @_.WindowsManager.OpenWindow<EventSeasonalMainConnector>(false);
                eventSeasonalMainConnector.Init(msg);
            });
        });

        public static readonly Type Short = new Type("short", (int id) =>
        {
            @_.Endpoints.SendAndRespond<EventShortMainDTO>(BRARIMEX.MessageType.GET_SHORT_FISH_EVENT, new object[]
            {
                id
            }, true, delegate (EventShortMainDTO msg)
            {
                EventShortMainConnector eventShortMainConnector = @_.WindowsManager.OpenWindow<EventShortMainConnector>(false);
                eventShortMainConnector.Init(msg);
            });
        });

        public static readonly Type Album = new Type("album", (int id) =>
        {
            @_.Endpoints.SendAndRespond<EventAlbumMainDTO>(BRARIMEX.MessageType.GET_ALBUM_EVENT, new object[]
            {
                id
            }, true, delegate (EventAlbumMainDTO msg)
            {
                EventAlbumMainConnector eventAlbumMainConnector = @_.WindowsManager.OpenWindow<EventAlbumMainConnector>(false);
                eventAlbumMainConnector.Init(msg);
            });
        });

        public static readonly Type Donate = new Type("donate", (int id) =>
        {
            @_.Endpoints.SendAndRespond<DonateEventPrimaryDTO>(BRARIMEX.MessageType.GET_DONATE_EVENT, new object[]
            {
                id
            }, true, delegate (DonateEventPrimaryDTO primary)
            {
                // Donate is the only kind that wraps the reply, in DonateEventDTO, before passing
                // it to Init.
                var data = new DonateEventDTO(primary);
                EventDonateWindow eventDonateWindow = @_.WindowsManager.OpenWindow<EventDonateWindow>(false);
                eventDonateWindow.Init(data);
            });
        });

        public static readonly Type Lottery = new Type("lottery", (int id) =>
        {
            @_.Endpoints.SendAndRespond<LotteryEventDTO>(BRARIMEX.MessageType.GET_LOTTERY_EVENT, new object[]
            {
                id
            }, true, delegate (LotteryEventDTO msg)
            {
                LotteryEventWindow lotteryEventWindow = @_.WindowsManager.OpenWindow<LotteryEventWindow>(false);
                lotteryEventWindow.Init(msg);
            });
        });

        public static readonly Type Blackjack = new Type("blackjack", (int id) =>
        {
            @_.Endpoints.SendAndRespond<EventBlackjackDTO>(BRARIMEX.MessageType.GET_BLACKJACK_EVENT, new object[]
            {
                id
            }, true, delegate (EventBlackjackDTO msg)
            {
                EventBlackjackMainConnector eventBlackjackMainConnector = @_.WindowsManager.OpenWindow<EventBlackjackMainConnector>(false);
                eventBlackjackMainConnector.Init(msg);
            });
        });

        public static readonly Type Magazine = new Type("magazine", (int id) =>
        {
            @_.Endpoints.SendAndRespond<MagazineEventDTO>(BRARIMEX.MessageType.GET_MAGAZINE_EVENT, new object[]
            {
                id
            }, true, delegate (MagazineEventDTO msg)
            {
                EventMagazineWindow eventMagazineWindow = @_.WindowsManager.OpenWindow<EventMagazineWindow>(false);
                eventMagazineWindow.Init(msg);
            });
        });

        /// <summary>
        /// Must come after the instances: static initializers run in text order, so placed earlier
        /// this array would hold nulls.
        /// </summary>
        private static Type[] All = new Type[]
        {
            Seasonal,
            Short,
            Album,
            Donate,
            Lottery,
            Blackjack,
            Magazine
        };
    }
    public class GoalDTO
    {
        public string current;
        public string overall;

        /// <summary>
        /// Both a null and a non-numeric current give 0.
        /// </summary>
        public int currentAsInt()
        {
            if (this.current == null)
            {
                return 0;
            }
            int result;
            if (!int.TryParse(this.current, out result))
            {
                return 0;
            }
            return result;
        }
    }

    public class LevelRestrictionsDTO
    {
        public int from;
        public int to;
        public bool CheckRestrictions(int level)
        {
            // When from equals to, every level passes; for example, 0 to 0 accepts any level.
            // Otherwise the range is inclusive at both ends.
            return this.from == this.to || (level >= this.from && level <= this.to);
        }
    }
}
