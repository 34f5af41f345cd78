using System;
using UnityEngine;

/// <summary>
/// A panel of the main screen that slides out of view when hidden, alone or with its group.
/// Declared from its callers (MainScreenWindow, MainScreenMode, LeftPanelButtons, DuelTopPanel); not written yet.
/// </summary>
public class HideMotion : MonoBehaviour
{
	/// <summary>Set by MainScreenWindow/MainScreenMode to hide or show this panel.</summary>
	public bool hide;

	/// <summary>Read by DuelTopPanel every frame: whether the panel is shown.</summary>
	public bool show;

	/// <summary>Hides or shows every HideMotion of the named group ("main", "panels").</summary>
	public static void HideGroup(string group, bool _hide)
	{
		throw new NotImplementedException();
	}
}
