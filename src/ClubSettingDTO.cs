/// <summary>
/// A club setting: a string id with an integer value.
/// </summary>
public class ClubSettingDTO
{
    public string id;
    public int value;
}
