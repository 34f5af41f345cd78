/// <summary>
/// A shop item that also carries a multiplier; BuffSendRequestDTO holds arrays of these.
/// </summary>
public class BuffItemDTO : ShopItemDTO
{		
    public float multiplier;
}
