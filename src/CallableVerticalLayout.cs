using System;
using UnityEngine;

/// <summary>
/// A vertical layout that is recalculated only when called (LeftPanelButtons after a reorder, RODOWindow).
/// </summary>
public class CallableVerticalLayout : MonoBehaviour
{
	public void Call()
	{
		UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
	}
}
