/// <summary>
/// Data shapes for duel messages: lobby stats and opponents, queue status, per-player course
/// results and the finished-duel result. DuelOneOnOneResult turns its result string into the enum
/// that DuelResult uses to choose the outcome's look.
/// </summary>
public class DuelsQueueDTO
{
    public class StatsDTO
    {
        public int rank;
        public int best;
        public int wins;
    }

    public PlayerAvatarDTO[] opponents;
	public StatsDTO stats;
}

public class DuelQueueStatusDTO
{
	/// <summary>
	/// Incoming int state is cast straight to DuelQueueStatus; only the status field can be read.
	/// </summary>
	public int state { set { status = (DuelQueueStatus)value; } }
	public DuelQueueStatus status;
}

public class DuelPlayerDTO
{
    public PlayerAvatarDTO avatar;
    public class Course
    {
        public int id;
        public float score;
        public string status;
    }
    public Course[] course;
    public bool forfeit;
    public string outcome;
}

public class DuelOneOnOneResult : OneOnOneMessageDTO
{
	public RewardDTO reward;
    public int elo_diff;
    public string result;
    /// <summary>
    /// Maps "win_duel", "lose_duel" and "draw_duel" to the enum and throws for any other string,
    /// including null.
    /// </summary>
    public DuelResult.Result Result
    {
        get
        {
            switch (result)
            {
                case "win_duel": return  DuelResult.Result.Win;
                case "lose_duel": return DuelResult.Result.Lose;
                case "draw_duel": return DuelResult.Result.Draw;
                default: throw new System.Exception("No result yet!");
            }
        }
    }
	public DuelPlayerDTO me;
	public DuelPlayerDTO opponent;
}
