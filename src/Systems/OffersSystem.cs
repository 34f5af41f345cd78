using System;

/// <summary>
/// Holds the special offers that the server sends along with any reply.
/// </summary>
public class OffersSystem : AGameSystem
{
    public void ReceiveOffers(JS.Data offers)
    {
        throw new NotImplementedException();
    }

    public PromopackDTO GetMostImportant()
    {
        throw new NotImplementedException();
    }
}
