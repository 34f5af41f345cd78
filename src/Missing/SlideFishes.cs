using UnityEngine;

/// <summary>
/// Main screen component (MainScreenWindow.slideFishes); no member is used by the code. Not written yet.
/// </summary>
public class SlideFishes : MonoBehaviour
{
}
