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
	private float _durationEnd;
	/// <summary>Seconds left: sent as seconds from now, then counts down (below 0 once over).</summary>
	public int duration
	{
		get { return (int)System.Math.Ceiling(_durationEnd - UnityEngine.Time.unscaledTime); }
		set { _durationEnd = UnityEngine.Time.unscaledTime + value; }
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
