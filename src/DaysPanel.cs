/*
 * Horizontal strip of day elements for an event. Init resizes Days to the DTO count, either by
 * destroying extra entries or by cloning the first one, and initializes each OneDay. It then finds
 * the first active or idle day, scrolls toward it when there are more than eight days, and can
 * select it. Update sizes the content at one eighth of the viewport per day, and Drag moves the
 * scroll position by the pointer delta.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DaysPanel : WindowElement
{
	public const int MAX_DAYS = 8;

	public List<InjectPrefab> Days;

	private int length;

	private float contentWidth;

	internal void Init(int eventId, DayDTO[] daysDTO, int selectedDayId, bool isClickable, bool participating, bool mayClickActiveOnly = true, bool selectFirstActive = true)
	{
		this.length = daysDTO.Length;
		// New entries are cloned from Days[0], so that element must exist.
		while (this.Days.Count > daysDTO.Length)
		{
			InjectPrefab injectPrefab = this.Days.Last<InjectPrefab>();
			this.Days.Remove(injectPrefab);
			UnityEngine.Object.Destroy(injectPrefab.gameObject);
		}
		int firstOnDay = -1;
		for (int i = 0; i < daysDTO.Length; i++)
		{
			InjectPrefab injectPrefab2;
			if (this.Days.Count > i)
			{
				injectPrefab2 = this.Days[i];
			}
			else
			{
				injectPrefab2 = UnityEngine.Object.Instantiate<GameObject>(this.Days[0].gameObject, this.Days[0].transform.parent).GetComponent<InjectPrefab>();
				this.Days.Add(injectPrefab2);
			}
			OneDay component = injectPrefab2.GetComponentFromInstance<OneDay>();
			if (mayClickActiveOnly)
			{
				// With mayClickActiveOnly, the caller's isClickable is overwritten for each day:
				// only days whose end is above zero are clickable.
				isClickable = (daysDTO[i].end > 0);
			}
			component.Init(eventId, daysDTO, daysDTO[i], selectedDayId, isClickable, participating, null);
			// firstOnDay becomes the first Active or Idle day, falling back to day 0.
			if (firstOnDay < 0 && (daysDTO[i]._Status == DayDTO.Status.Active || daysDTO[i]._Status == DayDTO.Status.Idle))
			{
				firstOnDay = i;
			}
		}
		if (firstOnDay < 0)
		{
			firstOnDay = 0;
		}
		if (daysDTO.Length > 8)
		{
			// Example: with 12 days, a first active day of 5 gives (5-1)/(12-8)=1, the far end; a
			// first day of 0 gives -1/4, which is clamped to 0.
			float position = Mathf.Clamp01((float)(firstOnDay - 1) / (float)(daysDTO.Length - 8));
			base.StartCoroutine(this.LateScrollStartup(position));
		}
		if (selectFirstActive)
		{
			// firstOnDay is 0-based, the day ids 1-based.
			this.ChangeSelected(firstOnDay + 1);
		}
	}

	private IEnumerator LateScrollStartup(float position)
	{
		// Waiting one frame lets Update resize the content before the position is applied.
		yield return null;
		base.GetComponent<ScrollRect>().horizontalNormalizedPosition = position;
		yield break;
	}

	private void Update()
	{
		RectTransform rectTransform = base.transform as RectTransform;
		RectTransform rectTransform2 = base.transform.GetChild(0) as RectTransform;
		this.contentWidth = rectTransform2.GetWidth();
		if (this.length > 8)
		{
			// Example: a 400-wide viewport with 10 days gives content 400/8*10 = 500.
			rectTransform2.SetWidth(rectTransform.GetWidth() / 8f * (float)this.length);
		}
		else
		{
			rectTransform2.SetWidth(rectTransform.GetWidth());
		}
		if (this.contentWidth != rectTransform2.GetWidth())
		{
			LayoutRebuilder.MarkLayoutForRebuild(rectTransform2);
		}
	}

	internal void ChangeSelected(int selectedDayId)
	{
		foreach (InjectPrefab injectPrefab in this.Days)
		{
			injectPrefab.GetComponentFromInstance<OneDay>().ChangeSelected(selectedDayId);
		}
	}

	public void Drag(BaseEventData baseData)
	{
		RectTransform rectTransform = base.transform as RectTransform;
		RectTransform rectTransform2 = base.transform.GetChild(0) as RectTransform;
		PointerEventData pointerEventData = baseData as PointerEventData;
		float x = pointerEventData.delta.x;
		// The delta is divided by viewport width minus content width, which is negative when the
		// content is wider; e.g. delta 10 with a 400 viewport and 500 content gives -0.1.
		float delta = x / (rectTransform.GetWidth() - rectTransform2.GetWidth());
		base.GetComponent<ScrollRect>().horizontalNormalizedPosition = Mathf.Clamp01(base.GetComponent<ScrollRect>().horizontalNormalizedPosition + delta);
	}
}
