/*
 * Shows a sliding news panel. It subscribes to the news refresh event on Start and unsubscribes
 * when destroyed. It fills a scroll list with one slot per news item and shows a badge with the
 * count of new messages. After filling, it compares the content height with the visible area to
 * decide whether the scroll hint arrows are needed. Opening the panel marks the news as read.
 */
using System;
using BRARIMEX.Core.Deprecated;
using UnityEngine;
using UnityEngine.UI;

public class SlideNews : WindowElement

 {

	[SerializeField]
	private GameObject panelButton;

	private bool IsClosed = true;
	private bool NeedsSwipe = false;

	protected virtual void Start()
	{
		_.GetSystem<InGameMessagesSystem>().refreshNews += RefreshContent;
		
		if(!_.WindowsManager.IsTallScreen)
		{	
			// With r = width / height, the ratio becomes r + (r - 0.62) / 3; for 720x1280, r =
			// 0.5625 gives about 0.5433.
			this.ratioFitter.aspectRatio = (float)Screen.width / (float)Screen.height + (((float)Screen.width / (float)Screen.height) - 0.62f) / 3f;
        }

		RefreshContent(_.Model.News);
	}
	
	private void OnDestroy()
	{
		_.GetSystem<InGameMessagesSystem>().refreshNews -= RefreshContent;
	}

	[SerializeField]
	private UnityEngine.UI.AspectRatioFitter ratioFitter;

	public void RefreshContent(NewsData news)
	{
		GameObjectExtensions.GetElementByName(panelButton, "newMessagesPanel").SetActive(news.AnyNewMessages() > 0);

		if (news.AnyNewMessages() > 0)
		{
			GameObjectExtensions.GetElementByName<Text>(panelButton, "newMessagesText").text = news.AnyNewMessages().ToString();
		}

		GameObjectExtensions.GetElementByName(panelButton, "newMessagesPanel").SetActive(news.AnyNewMessages() > 0);
		// The swipe container is emptied before it is repopulated with the current news.
		GameObjectExtensions.RemoveChildren(this.GetElementByName("swipe"));

		ScrollBehaviour sb = this.GetComponent<ScrollBehaviour>();
		sb.PopulateScroll<SlideNewsSlot, NewsDTO>(news.News, null);
		
		// Hints are needed only when the content is taller than its visible area. At first only
		// the down hint is shown.
		NeedsSwipe = (this.GetElementByName<RectTransform>("swipe").GetHeight() > this.GetElementByName<RectTransform>("swipeNews").GetHeight());
		
		if (NeedsSwipe)
		{
			this.GetElementByName("topNews").SetActive(false);
			this.GetElementByName("downNews").SetActive(true);
		}
		else
		{
			this.GetElementByName("topNews").SetActive(false);
			this.GetElementByName("downNews").SetActive(false);
		}
	}

	public void onToggle()
	{
		// IsClosed starts true, so the first toggle is an opening and marks the news read.
		if (IsClosed)
		{
			_.GetSystem<InGameMessagesSystem>().getNewsRead();
		}

		IsClosed = !IsClosed;

	}

	public void onSwipe(Vector2 v)
	{
		if (NeedsSwipe)
		{
			// The top hint hides when v.y is within 1e-5 of 1, and the down hint hides when it is
			// within 1e-5 of 0.
			this.GetElementByName("topNews").SetActive(Math.Abs(1f - v.y) >= 1e-05);
			this.GetElementByName("downNews").SetActive(Math.Abs(v.y) >= 1e-05);
		}
	}
}
