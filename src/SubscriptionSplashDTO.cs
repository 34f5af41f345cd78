/// <summary>
/// Splash data that wraps one subscription offer.
/// </summary>
public class SubscriptionSplashDTO
{
  public SubscribtionDTO subscription;
}
