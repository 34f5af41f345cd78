/// <summary>
/// The room the player is in: a blackjack room or a duel. Merge keeps the earlier parts that a
/// later stage does not carry.
/// </summary>
public class StageDTO
{
	public class BlackjackStageDTO
	{
		public string mode;
		private float _durationEnd;
		/// <summary>Seconds left: sent as seconds from now, then counts down (below 0 once over).</summary>
		public int duration
		{
			get { return (int)System.Math.Ceiling(_durationEnd - UnityEngine.Time.unscaledTime); }
			set { _durationEnd = UnityEngine.Time.unscaledTime + value; }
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
