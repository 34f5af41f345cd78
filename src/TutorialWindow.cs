/// <summary>
/// The tutorial window (TutorialSystem opens it; ResourceManagerSystem sets its "footsteps" image).
/// No member of its own is used by the code; its view's close button calls onCloseClick.
/// </summary>
public class TutorialWindow : WindowComponent
{
}
