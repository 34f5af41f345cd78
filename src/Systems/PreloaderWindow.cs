/// <summary>
/// The loading screen shown while the player is logged in and the initial data arrives.
/// </summary>
public class PreloaderWindow : WindowComponent
{
}
