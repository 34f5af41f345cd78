/// <summary>
/// Plain data holder with a jsonrpc string and an integer id.
/// </summary>
public class ReportDTO
{
	public string jsonrpc;

	public int id;
}
