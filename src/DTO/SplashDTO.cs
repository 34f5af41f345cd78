/// <summary>
/// A splash screen shown at start.
/// </summary>
public class SplashDTO
{
	public string title;
	public string image;
}
