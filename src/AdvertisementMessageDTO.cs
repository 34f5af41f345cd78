/// <summary>
/// Extends the one-on-one message data with a reward and a category string.
/// </summary>
public class AdvertisementMessageDTO : OneOnOneMessageDTO
{
  public RewardDTO reward;
  public string category;
}
