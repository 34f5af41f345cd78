using UnityEngine;

/// <summary>
/// A panel that slides in and out; callers read whether it is slid out (MainScreenButtonsReciver, PivotSlider).
/// Declared from its callers; not written yet.
/// </summary>
public class SlidePanel : MonoBehaviour
{
	public bool toggled;
}
