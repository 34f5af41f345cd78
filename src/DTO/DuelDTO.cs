/// <summary>
/// The duel stage: both participants, the seconds left and the items recommended for it.
/// </summary>
public class DuelDTO
{
	public class ParticipantsDTO
	{
		public DuelPlayerDTO me;
		public DuelPlayerDTO opponent;
	}

	public string mode;
	private UnscaledTimer _duration;
	/// <summary>Seconds left: sent as seconds from now, then counts down (below 0 once over).</summary>
	public int duration
	{
		get { return _duration.time; }
		set { _duration = new UnscaledTimer(value); }
	}
	public ParticipantsDTO participants;
	public int[] recommended = new int[0];
	public DuelStatusDTO.Status Status;

	/// <summary>Write-only: the server's status name sets Status.</summary>
	public string status
	{
		set { Status = (DuelStatusDTO.Status)System.Enum.Parse(typeof(DuelStatusDTO.Status), value, true); }
	}
}
