/// <summary>
/// Parameters of one fishing minigame: arc speeds (v1..v3), bite and reaction times (t1, t2),
/// the retry cost and the sonar range.
/// </summary>
public class FishingParams
{
	/// <summary>
	/// Used while the server's parameters are on their way: no movement and no bite.
	/// </summary>
	public static FishingParams Dummy
	{
		get { return new FishingParams { t1 = 1000000, t2 = 1000000 }; }
	}

	public float v1;
	public float v2;
	public float v3;
	public double t1;
	public double t2;
	public int tryAgainBanknotes;
	public bool sonarActive;
	public int fishId;
	public float sonarMin;
	public float sonarMax;
	public string minigameMessage;
}
