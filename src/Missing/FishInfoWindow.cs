/// <summary>
/// The fish info window; EndFishTrainingMessageWindow stops its timer by setting it to -1.
/// Declared from its caller; not written yet.
/// </summary>
public class FishInfoWindow : WindowComponent
{
	public int timer;
}
