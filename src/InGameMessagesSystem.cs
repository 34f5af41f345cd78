using System;
using BRARIMEX;

/// <summary>
/// The in-game news: the initial data's news start unread; opening the news slider tells the
/// server (newsRead), whose list then replaces them as read. refreshNews carries every new list.
/// </summary>
public class InGameMessagesSystem : AGameSystem
{
	public event Action<NewsData> refreshNews;

	[SubscribeTo(typeof(InitialDataDTO))]
	public void onInitialData(MessageType mt, InitialDataDTO msg, JS.Data json, object data)
	{
		setNews(new NewsData(msg.news, msg.news == null ? 0 : msg.news.Length));
	}

	public void getNewsRead()
	{
		if (Model.News.AnyNewMessages() == 0)
			return;
		_.Endpoints.Send<NewsDTO[]>(MessageType.NEWS_READ, new object[0], false, null, news => setNews(new NewsData(news, 0)));
	}

	private void setNews(NewsData news)
	{
		Model.News = news;
		if (refreshNews != null)
			refreshNews(news);
	}
}
