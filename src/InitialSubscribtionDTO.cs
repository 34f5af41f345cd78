/// <summary>
/// Subscription startup data: all offers, whether one is active, and its splash.
/// </summary>
public class InitialSubscribtionDTO
{
  public SubscribtionDTO[] all;
  public bool active;
  public SubscriptionSplashDTO splash;
}
