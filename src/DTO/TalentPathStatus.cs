/// <summary>
/// A talent path's state: Disabled, Available, Selected or Completed, in that order.
/// </summary>
public enum TalentPathStatus
{
	Disabled,
	Available,
	Selected,
	Completed
}
