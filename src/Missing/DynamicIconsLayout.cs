using System;
using UnityEngine;

/// <summary>
/// The main screen's row of icons (shop, map, ...) that MainScreenMode switches on and off.
/// Declared from its callers (MainScreenWindow, MainScreenMode); not written yet.
/// </summary>
public class DynamicIconsLayout : MonoBehaviour
{
	public bool shopIconShow;
	public bool mapIconShow;

	public void SetAllIcons(bool show)
	{
		throw new NotImplementedException();
	}

	/// <summary>Applies the *IconShow flags to the icons.</summary>
	public void UpdateIcons()
	{
		throw new NotImplementedException();
	}
}
