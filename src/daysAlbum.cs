/// <summary>
/// Empty WindowElement with no members of its own.
/// </summary>
public class daysAlbum : WindowElement
{
}
