using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// The ad networks per ad type, in the server's waterfall order (AdSystem.InitialDataHasArrived adds
/// them one by one). Real, since AdSystem creates one at start-up and fills it on login when the
/// initial data carries ad settings: a show goes to the first network in the order that is ready
/// for the source; false when none is.
/// </summary>
public class AdNetworkWaterfall
{
	public enum AdType
	{
		Contextual,
		Rewarded
	}

	private readonly Dictionary<AdType, List<AdNetwork>> networks = new Dictionary<AdType, List<AdNetwork>>();

	public void Add(AdType type, AdNetwork network)
	{
		List<AdNetwork> list;
		if (!networks.TryGetValue(type, out list))
		{
			list = new List<AdNetwork>();
			networks[type] = list;
		}
		list.Add(network);
	}

	public bool IsAnyNetworkReady(AdType type, AdSystem.Source source)
	{
		return FirstReady(type, source) != null;
	}

	public bool ShowContextual(AdSystem.Source source)
	{
		AdNetwork network = FirstReady(AdType.Contextual, source);
		return network != null && network.ShowContextual(source);
	}

	public bool ShowRewarded(RewardDTO rewardDTO, AdSystem.Source source, UnityAction afterShow)
	{
		AdNetwork network = FirstReady(AdType.Rewarded, source);
		return network != null && network.ShowRewarded(rewardDTO, source, afterShow);
	}

	public bool ShowRewardedWithoutBackend(UnityAction afterShow, AdSystem.Source source)
	{
		AdNetwork network = FirstReady(AdType.Rewarded, source);
		return network != null && network.ShowRewardedWihoutBackend(afterShow, source);
	}

	private AdNetwork FirstReady(AdType type, AdSystem.Source source)
	{
		List<AdNetwork> list;
		if (networks.TryGetValue(type, out list))
		{
			foreach (AdNetwork network in list)
			{
				if (network != null && network.IsReady(source))
				{
					return network;
				}
			}
		}
		return null;
	}
}
