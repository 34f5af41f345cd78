using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A panel that slides in and out on its button: Toggle flips toggled (PivotSlider moves the panel
/// by it) and tells onToggle (MainScreenButtonsReciver.onSlideFriendsToggle).
/// </summary>
public class SlidePanel : MonoBehaviour
{
	[Serializable]
	public class ToggleEvent : UnityEvent<SlidePanel>
	{
	}

	public bool toggled;

	public ToggleEvent onToggle = new ToggleEvent();

	public void Toggle()
	{
		toggled = !toggled;
		onToggle.Invoke(this);
	}
}
