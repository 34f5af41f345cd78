/// <summary>
/// One success flag; like any bool field it starts false.
/// </summary>
public class SuccessDTO
{
	public bool success;
}
