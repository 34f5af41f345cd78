using System;

/// <summary>
/// The in-game news: raises refreshNews with new news, and marks news read (SlideNews).
/// Declared from its caller; not written yet.
/// </summary>
public class InGameMessagesSystem : AGameSystem
{
	public event Action<NewsData> refreshNews;

	public void getNewsRead()
	{
		throw new NotImplementedException();
	}
}
