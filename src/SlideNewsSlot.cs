/*
 * Fills one news slot with title, date and message, turning <br> tags into line breaks, then sets
 * the slot's layout height from the message text height.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SlideNewsSlot : WindowElement, IScroll<NewsDTO>
{
	public void Init(NewsDTO data, object[] args = null, Action callback = null)
	{
		this.GetElementByName<Text>("titleText").text = data.title;
		this.GetElementByName<Text>("dateText").text = data.date;
		this.GetElementByName<Text>("messageText").text = data.message.Replace("<br>", "\n");

		// Update immediately so the message text height is known before sizing the slot.
		Canvas.ForceUpdateCanvases();

		setBg();
	}

	private void setBg()
	{
		// A message 200 units tall gives a preferred height of 300.79725.
		transform.GetComponent<LayoutElement>().preferredHeight = (this.GetElementByName("messageText").transform as RectTransform).GetHeight()+100.79725f;
	}

}
