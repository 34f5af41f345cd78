/// <summary>
/// A wait window that the player cannot close by hand; code closes it.
/// </summary>
public class WaitForServer : WindowComponent
{
	internal override bool CanBeManuallyClosed()
	{
		return false;
	}
}
