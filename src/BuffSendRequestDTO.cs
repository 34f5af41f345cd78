/// <summary>
/// Holds a send flag, a message, an array of buff items and a pid.
/// </summary>
public class BuffSendRequestDTO
{
	public bool canSend;
	public string message;
	public BuffItemDTO[] buffs;
	public string pid;
}
