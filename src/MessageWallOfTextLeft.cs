/// <summary>
/// Adds nothing to MessageWallOfText; it is opened by its own type through
/// WindowsManager.OpenWindow.
/// </summary>
public class MessageWallOfTextLeft : MessageWallOfText
{
}
