using System.Linq;
using UnityEngine.Purchasing;

/// <summary>
/// The gold packs shop window (PaymentsSystem, old design): an IapShopItem per store product of the
/// packs, and first the ad tile when a rewarded ad is ready for it; the tile follows the ad's
/// readiness while the window is open (AdSystem.UpdateRewardedIcon for its source).
/// </summary>
public class IapShopWindow : WindowComponent
{
	void Awake()
	{
		GetSystem<AdSystem>().UpdateRewardedIcon += RefreshAdTile;
	}

	void OnDestroy()
	{
		GetSystem<AdSystem>().UpdateRewardedIcon -= RefreshAdTile;
	}

	void RefreshAdTile(AdSystem.Source source)
	{
		if (source == AdSystem.Source.IapShopIconRewardedClicked) Init();
	}

	public void Init()
	{
		GoldpackDTO[] goldpacks = GetSystem<PaymentsSystem>().Goldpacks.ToArray();
		AdSystem ads = GetSystem<AdSystem>();
		ScrollBehaviour scroll = GetComponent<ScrollBehaviour>();
		scroll.ClearElements();
		if (ads.IsRewardAvailable(AdSystem.Source.IapShopIconRewardedClicked))
		{
			scroll.AddSingleSlot<IapShopItem, int>(ads.AdsDTO.showing.rewarded.amount);
		}
		scroll.PopulateScroll<IapShopItem, Product>(goldpacks.Select(g => g.Product), goldpacks);
	}
}
