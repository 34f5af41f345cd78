/// <summary>
/// Daily news entry as received from the server; begin and end are kept as plain integers.
/// </summary>
public class DailyNewsItemDTO {

	public int begin;
	public int end;
	public bool counter;
	public string goldpackText;
	public string type;
	public string name;
	public string content;
	public string imgUrl;
	public int whereToPoint;
}
