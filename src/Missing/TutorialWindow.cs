/// <summary>
/// The tutorial window (TutorialSystem opens it; ResourceManagerSystem sets its "footsteps" image).
/// No member is used by the code. Not written yet.
/// </summary>
public class TutorialWindow : WindowComponent
{
}
