/// <summary>
/// ConnectWithFacebookController calls its Restart (AGameSystem's). No own member is used.
/// Not written yet.
/// </summary>
public class PosttutorialSystem : AGameSystem
{
}
