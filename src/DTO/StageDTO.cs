/// <summary>
/// The room the player is in: a blackjack room or a duel. Merge keeps the earlier parts that a
/// later stage does not carry.
/// </summary>
public class StageDTO
{
	public class BlackjackStageDTO
	{
		public string mode;
		private UnscaledTimer _duration;
		/// <summary>Seconds left: sent as seconds from now, then counts down (below 0 once over).</summary>
		public int duration
		{
			get { return _duration.time; }
			set { _duration = new UnscaledTimer(value); }
		}
		public RoomTemplate template;
		public PlayerBlackjackEntry entry;
		public PlayerBlackjackEntry[] entries = new PlayerBlackjackEntry[0];
	}

	public BlackjackStageDTO blackjack;
	public DuelDTO duel;

	public void Merge(StageDTO other)
	{
		if (other.blackjack != null)
		{
			blackjack = other.blackjack;
		}
		if (other.duel != null)
		{
			duel = other.duel;
		}
	}
}
