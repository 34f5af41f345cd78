/// <summary>
/// Carries a single flag saying whether something is available.
/// </summary>
public class AvailableDTO
{
	public bool available;
}
