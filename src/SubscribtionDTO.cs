/// <summary>
/// Describes subscription offers for purchase. The content types nest a summary reward with
/// duration and daily count, and an active reward with duration, while SubscribtionDTO adds display
/// data and implements IAP by reporting a store id and the subscription product type.
/// </summary>
public class SubscriptionContentSummaricDTO
{
  public RewardDTO reward;
  public int duration;
  public int daily;
}

public class SubscriptionContentActiveDTO
{
  public RewardDTO reward;
  public int duration;
}

public class SubscriptionContentDTO
{
  public SubscriptionContentSummaricDTO summaric;
  public SubscriptionContentActiveDTO active;
}

public class SubscribtionDTO : IAP
{
  public string id;
  public string name;
  public string description;
  public string img_url;
  public string big_img_url;
  public bool ready;

  public float oldenTime;

  public string pricepoint_id { set; get; }

  public override string StoreId 
  { 
    get 
    {
      // Falls back to id when pricepoint_id is null or empty; e.g. an empty pricepoint with id "x"
      // gives "x".
      if (pricepoint_id != null && pricepoint_id.Length > 0)
      {
        return pricepoint_id;
      }
      else
      {
        return id;
      }
    }
  }

  public SubscriptionContentDTO content;

  public override string ProductType { get { return BRARIMEX.ProductType.Subscription.BackendType; } }
}
