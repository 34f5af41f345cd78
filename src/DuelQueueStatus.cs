/// <summary>
/// Queue states: Searching, Waiting and Ready take 0 to 2, Cancelled is set to 4, so no member has
/// 3.
/// </summary>
public enum DuelQueueStatus {

	Searching,
	Waiting,
	Ready,
	Cancelled = 4

}
