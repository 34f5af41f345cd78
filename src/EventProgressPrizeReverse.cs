/*
 * Acts as the back face of one prize card. A click is forwarded as the card's own index, and a
 * swipe as -1 or +1, to the subscribed handlers; the front prize window is created under the
 * card's "front" child.
 */
using System;
using UnityEngine;
public class EventProgressPrizeReverse : WindowElement
{
	public EventProgressPrizeReverse()
	{
	}
	private Int32 index;
	/// <summary>
	/// Both events are invoked without a null check, so a handler must be subscribed before any
	/// input arrives.
	/// </summary>
	public event Action<int> onChangeCard;
	public event Action<int> onSwipeCard;
	public void setIndex(Int32 ix)
	{
		index = ix;
	}

	public void onClick()
	{
		onChangeCard(index);
	}

	public void onSwipeLeft()
	{
		onSwipeCard(-1);
	}

	public void onSwipeRight()
	{
		onSwipeCard(1);
	}

	public EventProgressPrizeWindow AddFrontCard()
	{
		return GetElementByName("front").AddSubWindow<EventProgressPrizeWindow>();
	}
}
