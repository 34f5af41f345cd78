using UnityEngine;

/// <summary>
/// Size helpers on RectTransform: rt.GetHeight()/SetHeight(h), GetWidth()/SetWidth(w), also called
/// statically (ChangeHeightDOTS). Users: SlotsWheel, WindowContainer, EventProgressWindow, DuelResult,
/// BaseElement, DaysPanel, Map, PrizesItem, ... The size is the laid-out rect's; setting it keeps the
/// anchors.
/// </summary>
public static class RectTransformExtensions
{
	public static float GetHeight(this RectTransform rt)
	{
		return rt.rect.height;
	}

	public static float GetWidth(this RectTransform rt)
	{
		return rt.rect.width;
	}

	public static void SetHeight(this RectTransform rt, float height)
	{
		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
	}

	public static void SetWidth(this RectTransform rt, float width)
	{
		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
	}
}
