/// <summary>
/// Empty WindowElement used as the view for one account choice slot.
/// </summary>
public class ChooseMainAccountSlotView : WindowElement
{
}
