/// <summary>
/// Data holder of public fields with no logic; unset strings stay null and newContentVersion stays
/// 0.
/// </summary>
public class ContentDTO
{
	public bool success;
	public InitConfigDTO initConfig;
	public string content;
	public string newContent;
	public int newContentVersion;
}
