/// <summary>
/// How a fishing minigame ended; sent to finishFishing.
/// </summary>
public enum MiniGameStatus
{
	SUCCESS,
	FAILED,
	RETRIEVED,
	SERVER_ERROR
}
