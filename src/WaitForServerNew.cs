/// <summary>
/// A separate window type that inherits the wait behaviour unchanged.
/// </summary>
public class WaitForServerNew : WaitForServer
{
}
