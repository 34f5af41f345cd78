/// <summary>
/// Extends the one-on-one message with header, center, footer and button text, plus sign, color,
/// goto and duration.
/// </summary>
public class KotylionMessageDTO : OneOnOneMessageDTO
{
    public string kotHeader;
    public string kotCenter;
    public string kotFooter;
    public string buttonText;
    public string sign;
    public string color;
    public string @goto;
    public int duration;
}
