using System;
using UnityEngine;

/// <summary>
/// Size helpers on RectTransform: rt.GetHeight()/SetHeight(h), GetWidth()/SetWidth(w), also called
/// statically (ChangeHeightDOTS). Users: SlotsWheel, WindowContainer, EventProgressWindow, DuelResult,
/// BaseElement, DaysPanel, Map, PrizesItem, ... Declared from its callers; not written yet.
/// </summary>
public static class RectTransformExtensions
{
	public static float GetHeight(this RectTransform rt)
	{
		throw new NotImplementedException();
	}

	public static float GetWidth(this RectTransform rt)
	{
		throw new NotImplementedException();
	}

	public static void SetHeight(this RectTransform rt, float height)
	{
		throw new NotImplementedException();
	}

	public static void SetWidth(this RectTransform rt, float width)
	{
		throw new NotImplementedException();
	}
}
