/// <summary>
/// Plain data holder with two public strings: action and message.
/// </summary>
public class InviteResponse
{
	public string action;
	public string message;
}
