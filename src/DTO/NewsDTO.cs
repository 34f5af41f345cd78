/// <summary>
/// One news message.
/// </summary>
public class NewsDTO
{
	public string title;
	public string date;
	public string message;
}
