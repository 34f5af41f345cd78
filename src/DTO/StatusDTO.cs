/// <summary>
/// A single yes-or-no status flag, false while it is unset.
/// </summary>
public class StatusDTO
{
	public bool status;
}
