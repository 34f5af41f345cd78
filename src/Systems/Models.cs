using System;

/// <summary>
/// The news shown in the main screen's slider.
/// </summary>
public class NewsData
{
    public NewsDTO[] News
    {
        get { throw new NotImplementedException(); }
    }

    public int AnyNewMessages()
    {
        throw new NotImplementedException();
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
/// A running shop promotion.
/// </summary>
public class ShopPromotionModel
{
    public bool Active
    {
        get { throw new NotImplementedException(); }
    }

    public int RemainingTime
    {
        get { throw new NotImplementedException(); }
    }
}
