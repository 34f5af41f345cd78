using System.Collections.Generic;

/// <summary>
/// Holds the special offers that the server sends along with any reply, most important first.
/// </summary>
public class OffersSystem : AGameSystem
{
    private readonly List<OfferDTO> offers = new List<OfferDTO>();

    public void ReceiveOffers(JS.Data received)
    {
        offers.Clear();
        OfferDTO[] parsed = JS.Serialization.Deserialize<OfferDTO[]>(received);
        if (parsed != null)
        {
            offers.AddRange(parsed);
        }
    }

    public OfferDTO GetMostImportant()
    {
        return offers.Count == 0 ? null : offers[0];
    }

    /// <summary>
    /// The running offers in their order: the pages of the promotion hub.
    /// </summary>
    public List<OfferDTO> GetOffers()
    {
        return offers;
    }

    public override void Restart()
    {
        offers.Clear();
    }
}
