using System;

/// <summary>
/// The news shown in the main screen's slider: the list and how many of them the player has not
/// read yet.
/// </summary>
public class NewsData
{
    private readonly NewsDTO[] news;
    private readonly int unread;

    public NewsData() : this(null, 0)
    {
    }

    public NewsData(NewsDTO[] news, int unread)
    {
        this.news = news ?? new NewsDTO[0];
        this.unread = Math.Min(unread, this.news.Length);
    }

    public NewsDTO[] News
    {
        get { return news; }
    }

    /// <summary>The number of unread news.</summary>
    public int AnyNewMessages()
    {
        return unread;
    }
}

/// <summary>
/// A running goldpack promotion.
/// </summary>
public class GoldpackPromotionModel
{
    public bool active;
}

/// <summary>
/// A running shop promotion: active from when the server announces it (the initial data's
/// currentPromotion, or a reply's promotion field) until its seconds to the end run out.
/// </summary>
public class ShopPromotionModel
{
    private bool announced;
    private UnscaledTimer toEnd;

    public void Set(CurrentPromotionDTO promotion)
    {
        announced = promotion != null && promotion.active;
        toEnd = new UnscaledTimer(promotion == null ? 0 : promotion.toEnd);
    }

    public bool Active
    {
        get { return RemainingTime > 0; }
    }

    /// <summary>Whole seconds left, rounded up; 0 when there is no promotion.</summary>
    public int RemainingTime
    {
        get { return announced ? Math.Max(0, toEnd.time) : 0; }
    }
}
